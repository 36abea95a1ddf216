using System.Drawing;

namespace BelvoDor.Properties
{
    /// <summary>
    /// The images that the controls paint, embedded in the assembly from the Resources folder.
    /// </summary>
    internal static class Resources
    {
        internal static readonly Bitmap DataContainer_MovePreviousHS = Load("DataContainer_MovePreviousHS");
        internal static readonly Bitmap DataContainer_MoveNextHS = Load("DataContainer_MoveNextHS");

        private static Bitmap Load(string name)
        {
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("BelvoDor.Resources." + name + ".png"));
        }
    }
}
