// Stand-in for the device camera and photo library: the host hands the photo (a file path) the camera takes, the one picked in the library, or one another app shares to the game.
namespace NativeMedia
{
	public static class PhotoDevice
	{
		// Set by the host; null: the user cancels (nothing taken or picked).
		public static string cameraPhoto;
		public static string galleryPhoto;
		// A photo shared to the game; it is handed once.
		public static string sharedPhoto;

		public static string TakePicture() { return cameraPhoto; }

		public static string PickFromGallery() { return galleryPhoto; }

		public static string TakeShared()
		{
			string path = sharedPhoto;
			sharedPhoto = null;
			return path;
		}
	}
}
