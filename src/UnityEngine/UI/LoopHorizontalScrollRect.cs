/*
 * Extends the looping scroll rect with a horizontal layout and a level-select carousel. Repeated
 * calls to LayOuts place each block 950 units right of the previous one and fill it from saved
 * level data, counting active levels in iLevel; ToInfinity then tweens the content to the last
 * active block. Once all items are laid out, Update stops scrolling past either end by switching
 * the panel's movement type and horizontal flag, and a rightward touch or mouse swipe turns
 * scrolling back on. The overridden members map the base class's sizing and item recycling onto
 * the x axis.
 */
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Inherit from LoopScrollRect to support infinity horizontal scroll rect.
    /// </summary>
    public class LoopHorizontalScrollRect : LoopScrollRect
    {
        #region Custom Variables
        /// <summary>
        /// Index of the next block LayOuts will place, which is also the number of blocks placed so
        /// far.
        /// </summary>
        public int i;
        public GameObject Panel;
        public GameObject Rect;
        public bool activate;
        public List<GameObject> blocks = new List<GameObject>();
        public List<levelInfo> levelInformation = new List<levelInfo>();
        /// <summary>
        /// Swipes shorter than this many screen pixels count as no swipe.
        /// </summary>
        private float MinSwipeLength = 1.0f;
        private Vector2 _firstPressPos;
        private Vector2 _secondPressPos;
        private Vector2 _currentSwipe;

        private Vector2 _firstClickPos;
        private Vector2 _secondClickPos;
        /// <summary>
        /// Number of active levels found so far; ToInfinity targets block iLevel - 1.
        /// </summary>
        private int iLevel;


        /// <summary>
        /// Static, so every instance shares the last detected swipe.
        /// </summary>
        public static Swipe SwipeDirection; 
        #endregion

        #region Custom Functions

   
        void Start()
        {
            // Needs an object named SaveManager in the scene; the list read here replaces the
            // empty one created with the field.
            levelInformation = GameObject.Find("SaveManager").GetComponent<SaveManager>().levelInformation;
        }
        public void LayOuts()
        {
            // Blocks after the first are chained: if block 1 is at x 950, block 2 goes to x 1900.
            if (i > 0)
            {
                var newPosition = blocks[i - 1].GetComponent<RectTransform>().localPosition;
                newPosition.x += 950f;
                blocks[i].GetComponent<RectTransform>().localPosition = newPosition;

                // Blocks past the saved level count are placed but get no data.
                if (levelInformation.Count > i)
                {
                    LevelInformationFunction(i);
                }
                i++;
            }
            else
            {
                // The first block's button is always enabled, even if its level is inactive.
                blocks[i].GetComponent<ScrollIndexCallback2>().coverButton.interactable = true;
                if (levelInformation.Count > i)
                {
                    LevelInformationFunction(i);
                }
                i++;
            }


        }

        /// <summary>
        /// The parameter hides the field i, so this fills exactly the block passed in.
        /// </summary>
        private void LevelInformationFunction(int i)
        {

            ScrollIndexCallback2 info = blocks[i].GetComponent<ScrollIndexCallback2>();
            levelInfo levelInfo = levelInformation[i];
            // Only active levels get an enabled button and count toward iLevel; the score texts
            // are filled either way.
            if (levelInformation[i].active)
            {
                info.coverButton.interactable = true;
                iLevel++;
            }


            info.presentScoreS.text = levelInfo.presentScore.ToString();
            info.bestScoreS.text = levelInfo.bestScore.ToString();
            info.noOfKillsS.text = levelInfo.noOfKills.ToString();
            info.noOfVirusS.text = levelInfo.noOfVirus.ToString();
            info.noOfAntidoteS.text = levelInfo.noOfAntidote.ToString();
            info.noOfGoldS.text = levelInfo.noOfGold.ToString();
            info.noOfGemS.text = levelInfo.noOfGem.ToString();

        }

        public void ToInfinity()
        {
            // Needs iLevel of at least 1; tweens Rect's x from its current value to the negative
            // of the last active block's x over 2 seconds, calling tweenOnUpdateCallBack each
            // frame.
            iTween.ValueTo(gameObject,
                iTween.Hash("from", Rect.GetComponent<RectTransform>().localPosition.x,
                 "to", -blocks[iLevel - 1].GetComponent<RectTransform>().localPosition.x,
                 "time", 2f, "onupdatetarget", gameObject, "onupdate", "tweenOnUpdateCallBack", "easetype", iTween.EaseType.easeOutQuad));

        }

        void tweenOnUpdateCallBack(float newValue)
        {


            // Y and z are reset to 0 on each update.
            Rect.GetComponent<RectTransform>().localPosition = new Vector3(newValue, 0, 0);
            Panel.GetComponent<LoopHorizontalScrollRect>().horizontal = true;
        }

       

        void Update()
        {
            // totalCount comes from the base class; activate stays true once set.
            if (totalCount == i)
            {
                activate = true;
            }

            if (activate)
            {
                // Past the start (x above 1), elastic movement pulls the content back.
                if (Rect.GetComponent<RectTransform>().localPosition.x > 1.0f)
                {
                    Panel.GetComponent<LoopHorizontalScrollRect>().movementType = MovementType.Elastic;
                }

                // Past the last laid-out block, horizontal scrolling is turned off; a right swipe
                // in DetectSwipe turns it back on.
                if (Rect.GetComponent<RectTransform>().localPosition.x < -blocks[i-1].GetComponent<RectTransform>().localPosition.x)
                {
                    Panel.GetComponent<LoopHorizontalScrollRect>().horizontal = false;
                }
                if (Rect.GetComponent<RectTransform>().localPosition.x < 0f)
                {
                    if (Rect.GetComponent<RectTransform>().localPosition.x > - blocks[i-1].GetComponent<RectTransform>().localPosition.x)
                    {
                        // Between the two ends, movement is unrestricted.
                        Panel.GetComponent<LoopHorizontalScrollRect>().movementType = MovementType.Unrestricted;
                    }


                }

            }


            DetectSwipe();
        }
    
        public void DetectSwipe()
        {
            // Touch input comes first; the mouse is read only when no finger is down.
            if (Input.touches.Length > 0)
            {
                Touch t = Input.GetTouch(0);
                if (t.phase == TouchPhase.Began)
                {
                    _firstPressPos = t.position;
                }
                if (t.phase == TouchPhase.Ended)
                {
                    _secondPressPos = t.position;
                    _currentSwipe = new Vector2(_secondPressPos.x - _firstPressPos.x, _secondPressPos.y - _firstPressPos.y);
                    if (_currentSwipe.magnitude < MinSwipeLength)
                    {
                        SwipeDirection = Swipe.None;
                        return;
                    }
                    _currentSwipe.Normalize();
                    // The normalized vector must point right with y between -0.5 and 0.5, within
                    // 30 degrees of horizontal; e.g. a drag of (300, 100) normalizes to (0.95,
                    // 0.32) and counts as Right. Only right swipes are handled.
                    if (_currentSwipe.x > 0 && _currentSwipe.y > -0.5f && _currentSwipe.y < 0.5f)
                    {
                        SwipeDirection = global::Swipe.Right;
                        if (!Panel.GetComponent<LoopHorizontalScrollRect>().horizontal)
                        {
                            var position = Rect.GetComponent<RectTransform>().localPosition;
                            // Moves the content 400 units right before scrolling is turned back
                            // on.
                            position.x += 400f;
                            Rect.GetComponent<RectTransform>().localPosition = position;
                            Panel.GetComponent<LoopHorizontalScrollRect>().horizontal = true;

                        }

                    }

                }
            }
            else
            {
              
                if (Input.GetMouseButtonDown(0))
                {
                    _firstClickPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                }
                else
                {
                    // Any frame without a new press clears the direction, so a detected Right
                    // lasts only for the frame it was found in.
                    SwipeDirection = Swipe.None;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    _secondClickPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    _currentSwipe = new Vector2(_secondClickPos.x - _firstClickPos.x, _secondClickPos.y - _firstClickPos.y);
                    if (_currentSwipe.magnitude < MinSwipeLength)
                    {
                        SwipeDirection = Swipe.None;
                        return;
                    }
                    _currentSwipe.Normalize();
                    if (_currentSwipe.x > 0 && _currentSwipe.y > -0.5f && _currentSwipe.y < 0.5f)
                    {
                        SwipeDirection = global::Swipe.Right;
                        if (!Panel.GetComponent<LoopHorizontalScrollRect>().horizontal)
                        {
                            var position = Rect.GetComponent<RectTransform>().localPosition;
                            position.x += 400f;
                            Rect.GetComponent<RectTransform>().localPosition = position;
                            Panel.GetComponent<LoopHorizontalScrollRect>().horizontal = true;

                        }

                    }
                }
            }
        }
        #endregion

        #region Implement abstract function
        protected override float GetSize(RectTransform item)
        {
            // Each item's extent is its preferred width plus the spacing between items.
            return LayoutUtility.GetPreferredWidth(item) + contentSpacing;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.x;
        }

        protected override Vector2 GetVector(float value)
        {
            // Maps a scalar offset onto negative x.
            return new Vector2(-value, 0);
        }

        protected override void Awake()
        {
            base.Awake();

            // content anchored to left side
            directionSign = +1;

            // force constraint for GridLayoutGroup will cause error in cacluate row/column count
            // because GetComponents<GridLayoutGroup>() cant get corrent GridLayoutGroup if it's disabled
            GridLayoutGroup grid = content.GetComponent<GridLayoutGroup>();
            // Only FixedRowCount grids are supported; any other constraint is logged as an error
            // and Awake carries on.
            if (grid != null && grid.constraint != GridLayoutGroup.Constraint.FixedRowCount)
            {
                UnityEngine.Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
            }
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            // Adds an item at the right end when the view reaches past the content.
            if (viewBounds.max.x > contentBounds.max.x)
            {
                float size = NewItemAtEnd();
                // The threshold grows to 1.1 times the largest item added, e.g. from 0 to 220
                // after a 200-wide item, which leaves a margin between adding and removing.
                if (size > 0)
                {
                    // update boundary
                    threshold = (threshold < size ? size * 1.1f : threshold);
                    changed = true;
                }
            }
            else if (viewBounds.max.x < contentBounds.max.x - threshold)
            {
                // Items are removed only when the content overhangs the view by more than
                // threshold.
                float size = DeleteItemAtEnd();
                if (size > 0)
                {
                    changed = true;
                }
            }

            // The left end is handled on its own, apart from the right, so one call can change
            // both ends.
            if (viewBounds.min.x < contentBounds.min.x)
            {
                float size = NewItemAtStart();
                if (size > 0)
                {
                    // update boundary
                    threshold = (threshold < size ? size * 1.1f : threshold);
                    changed = true;
                }
            }
            else if (viewBounds.min.x > contentBounds.min.x + threshold)
            {
                float size = DeleteItemAtStart();
                if (size > 0)
                {
                    changed = true;
                }
            }

            // True if an item was added or removed at either end.
            return changed;
        }
        #endregion
    }
}
