public enum ObstacleCategory {
	Antidote, Gem, Gold, Health, Magnet, Shield, CloakPower, Freezer, Bullets,
	DoublerAntidote, TriplerAntidote, DoublerGold, TriplerGold, DoublerGem, TriplerGem, DoublerScore, TriplerScore
}
