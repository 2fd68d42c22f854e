using System.IO;

namespace IXRARIX.VisualPlate.Data
{
    /// <summary>
    /// A VisualPlate project, as one project file (VP.FileExtension) holds it.
    /// </summary>
    public partial class Project
    {
        private const string cFileStamp = "VisualPlate project";
        private const int cFileVersion = 1;

        //--------------------------------------------------------------------------
        public void Write(BinaryWriter writer)
        {
            writer.Write(cFileStamp);
            writer.Write(cFileVersion);
        }

        //--------------------------------------------------------------------------
        public static Project Read(BinaryReader reader)
        {
            if (reader.ReadString() != cFileStamp)
                throw new InvalidDataException("it is not a VisualPlate project file.");
            int version = reader.ReadInt32();
            if (version > cFileVersion)
                throw new InvalidDataException(string.Format("it was written by a later version of VisualPlate (file version {0}).", version));
            return new Project();
        }
    }
}
