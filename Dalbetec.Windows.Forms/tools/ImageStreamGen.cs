// Prints the base64 BinaryFormatter form of an ImageListStreamer holding N blank 16x16 images,
// written by Mono's own ImageListStreamer.GetObjectData, for the ImageStream entries of the .resx
// files (mcs ImageStreamGen.cs -r:System.Drawing.dll -r:System.Windows.Forms.dll; mono ImageStreamGen.exe N).
// Mono's writer reads the image size and the images from fields that only its deserializing
// constructor sets, so the generator sets them first.
using System; using System.Drawing; using System.IO; using System.Reflection; using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
class G { static void Main(string[] a) {
  int n = int.Parse(a[0]);
  using (var il = new ImageList()) {
    il.ColorDepth = ColorDepth.Depth32Bit; il.ImageSize = new Size(16, 16);
    for (int i = 0; i < n; i++) il.Images.Add(new Bitmap(16, 16));
    ImageListStreamer s = il.ImageStream;
    typeof(ImageListStreamer).GetField("image_size", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(s, il.ImageSize);
    Image[] images = new Image[n]; for (int i = 0; i < n; i++) images[i] = il.Images[i];
    typeof(ImageListStreamer).GetField("images", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(s, images);
    var ms = new MemoryStream();
    new BinaryFormatter().Serialize(ms, s);
    Console.WriteLine(Convert.ToBase64String(ms.ToArray()));
  }
}}
