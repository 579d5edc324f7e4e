public enum Characters {
	Alien, Player
}
