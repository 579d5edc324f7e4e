public enum AlienType {
	Grey1, Grey2, Grey3, Grey4, Grey5, Grey6, Grey11, Grey12
}
