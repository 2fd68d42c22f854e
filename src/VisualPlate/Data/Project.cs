using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ProjectModel = IXRARIX.VisualPlate.Data.Structure.Model.Model;

namespace IXRARIX.VisualPlate.Data
{
    /// <summary>
    /// A VisualPlate project, as one project file (VP.FileExtension) holds it: the criteria, the
    /// model built on them, and the parts that the other files of this class add.
    /// </summary>
    public partial class Project
    {
        private const string cFileStamp = "VisualPlate project";
        private const int cFileVersion = 1;

        //--------------------------------------------------------------------------
        public Project()
        {
            Criteria = new Criteria();
            Model = new ProjectModel(Criteria);
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The project's criteria. The model holds this object, so a change of criteria is copied
        /// into it.
        /// </summary>
        public Criteria Criteria { get; }

        public ProjectModel Model { get; }

        //--------------------------------------------------------------------------
        /// <summary>
        /// One part of the project file: its name, how it is written, and how it is read into the
        /// project in place of what the part holds.
        /// </summary>
        private sealed class Part
        {
            public Part(string name, Action<BinaryWriter> write, Action<BinaryReader, ReadReference> read)
            {
                Name = name;
                Write = write;
                Read = read;
            }

            public string Name { get; }
            public Action<BinaryWriter> Write { get; }
            public Action<BinaryReader, ReadReference> Read { get; }
        }

        /// <summary>
        /// The parts of the project file, in the order they are written and read; the objects read
        /// in one part are known (ReadReference) to the parts after it. Each part is a block of its
        /// own: a file written before a part existed reads with that part's defaults, and a part
        /// that only a later version writes is skipped. A part kept in another file of this class
        /// implements its pair of partial methods below; its Read replaces what the part holds,
        /// since the controller also reads a project back into itself to undo a refused edit.
        /// </summary>
        private IEnumerable<Part> Parts => new[]
        {
            new Part("Criteria", w => Criteria.Write(w), (r, references) => Criteria.Read(r, references)),
            new Part("Model", w => Model.Write(w), (r, references) => Model.Read(r, references)),
            new Part("Loads", w => WriteLoads(w), (r, references) => ReadLoads(r, references)),
            new Part("Analysis", w => WriteAnalysis(w), (r, references) => ReadAnalysis(r, references)),
            new Part("Filters", w => WriteFilters(w), (r, references) => ReadFilters(r, references)),
            new Part("Reports", w => WriteReports(w), (r, references) => ReadReports(r, references)),
            new Part("Grid", w => WriteGrid(w), (r, references) => ReadGrid(r, references)),
        };

        /// <summary>The load manager (Project.Loads.cs).</summary>
        partial void WriteLoads(BinaryWriter writer);
        partial void ReadLoads(BinaryReader reader, ReadReference references);

        /// <summary>The mesh and the pipeline's results (Project.Analysis.cs).</summary>
        partial void WriteAnalysis(BinaryWriter writer);
        partial void ReadAnalysis(BinaryReader reader, ReadReference references);

        /// <summary>The view filters kept with the project.</summary>
        partial void WriteFilters(BinaryWriter writer);
        partial void ReadFilters(BinaryReader reader, ReadReference references);

        /// <summary>The report settings.</summary>
        partial void WriteReports(BinaryWriter writer);
        partial void ReadReports(BinaryReader reader, ReadReference references);

        /// <summary>The column lines and the snap grid.</summary>
        partial void WriteGrid(BinaryWriter writer);
        partial void ReadGrid(BinaryReader reader, ReadReference references);

        //--------------------------------------------------------------------------
        public void Write(BinaryWriter writer)
        {
            writer.Write(cFileStamp);
            writer.Write(cFileVersion);
            foreach (Part part in Parts)
            {
                MemoryStream block = new MemoryStream();
                using (BinaryWriter partWriter = new BinaryWriter(block))
                {
                    part.Write(partWriter);
                }
                byte[] bytes = block.ToArray();
                writer.Write(part.Name);
                writer.Write(bytes.Length);
                writer.Write(bytes);
            }
            // An empty name ends the parts.
            writer.Write(string.Empty);
        }

        /// <summary>The project as Write writes it to a file.</summary>
        public byte[] ToBytes()
        {
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                Write(writer);
            }
            return stream.ToArray();
        }

        //--------------------------------------------------------------------------
        public static Project Read(BinaryReader reader)
        {
            Project project = new Project();
            project.Restore(reader);
            return project;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Reads a project file into this project, in place of what it holds; returns the objects
        /// read by their IDs.
        /// </summary>
        public ReadReference Restore(BinaryReader reader)
        {
            if (reader.ReadString() != cFileStamp)
                throw new InvalidDataException("it is not a VisualPlate project file.");
            int version = reader.ReadInt32();
            if (version > cFileVersion)
                throw new InvalidDataException(string.Format("it was written by a later version of VisualPlate (file version {0}).", version));

            ReadReference references = new ReadReference();
            Dictionary<string, Part> parts = Parts.ToDictionary(p => p.Name);
            for (string name = reader.ReadString(); name.Length > 0; name = reader.ReadString())
            {
                int length = reader.ReadInt32();
                byte[] bytes = reader.ReadBytes(length);
                if (bytes.Length != length)
                    throw new EndOfStreamException(string.Format("the file ends inside its {0} part.", name));
                if (bytes.Length == 0 || !parts.TryGetValue(name, out Part part))
                    continue;
                using (BinaryReader partReader = new BinaryReader(new MemoryStream(bytes)))
                {
                    part.Read(partReader, references);
                    if (partReader.BaseStream.Position != length)
                        throw new InvalidDataException(string.Format("its {0} part does not read as it was written.", name));
                }
            }
            return references;
        }
    }
}
