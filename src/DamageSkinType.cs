// The value is the index into CarSkinController.crashSkinTextures.
public enum DamageSkinType {
	None,
	GlassCrash,
	FullCrash
}
