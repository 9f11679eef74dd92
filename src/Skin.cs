// The type of CarSkinController.skin, which nothing reads.
public class Skin {
}
