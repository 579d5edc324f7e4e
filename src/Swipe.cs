public enum Swipe {
	None, Right
}
