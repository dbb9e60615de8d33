// Stand-in for the simulation server: its plain renderer, what plots and image exports draw (see ObjectStore.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json.Nodes;
using Rennetor.CommunicationUtil;

namespace Rennetor.Server
{
    public partial class ObjectStore
    {
        private readonly Dictionary<StoreObject, List<Value>> createdWith = new();

        /// <summary>
        /// Keeps the arguments an object was created with: a geometry's or plot group's space
        /// dimension, a mesh's geometry, an export's plot group and type.
        /// </summary>
        private void Created(StoreObject created, List<Value> args)
        {
            createdWith[created] = args;
        }

        /// <summary>
        /// The space dimension of a geometry, mesh or plot group, and the run of an image export;
        /// null for any other call.
        /// </summary>
        private JsonObject Rendered(StoreObject target, string method)
        {
            if (method == "getSDim" && createdWith.ContainsKey(target))
            {
                return Primitive(new Value(DataTypeSerializer.CLASS_INT, SpaceDimension(target)));
            }
            if (method == "run" && createdWith.TryGetValue(target, out List<Value> args) && args.Count >= 3 && args[^1].Data as string == "Image")
            {
                Draw(target, Items(Child(target.Parent.Parent, Text(args, 1))));
                return Primitive(null);
            }
            return null;
        }

        /// <summary>
        /// The dimension it was created with; a mesh has its geometry's.
        /// </summary>
        private int SpaceDimension(StoreObject target)
        {
            List<Value> args = createdWith[target];
            Value dimension = args.FirstOrDefault(a => a.Code == DataTypeSerializer.CLASS_INT);
            if (dimension != null)
            {
                return (int)dimension.Data;
            }
            StoreObject model = objects[target.ModelId];
            if (args.Count < 2 || !model.Lists.TryGetValue("geom", out StoreObject geometries))
            {
                throw new StandInException("No_geometry");
            }
            return SpaceDimension(Child(geometries, Text(args, 1)));
        }

        /// <summary>
        /// Writes the plot group as a PNG image of the export's width and height (320 x 240 when
        /// not set): a white picture in a black frame, with a grey band for each of its plots (the
        /// items of its feature list).
        /// </summary>
        private static void Draw(StoreObject export, StoreObject plots)
        {
            if (!export.Properties.TryGetValue("filename", out Value file) || !(file.Data is string fileName))
            {
                throw new StandInException("No_file_name");
            }
            int width = Size(export, "width", 320), height = Size(export, "height", 240);
            int bands = plots.Children.Count, band = height / (2 * bands + 1);
            var pixels = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                pixels.WriteByte(0);
                bool plotted = band > 0 && y / band % 2 == 1 && y / band < 2 * bands;
                for (int x = 0; x < width; x++)
                {
                    bool frame = x == 0 || y == 0 || x == width - 1 || y == height - 1;
                    byte shade = frame ? (byte)0 : plotted ? (byte)160 : (byte)255;
                    pixels.Write(new[] { shade, shade, shade });
                }
            }
            var header = new MemoryStream();
            header.Write(BigEndian(width));
            header.Write(BigEndian(height));
            header.Write(new byte[] { 8, 2, 0, 0, 0 });
            var data = new MemoryStream();
            using (var zlib = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                pixels.Position = 0;
                pixels.CopyTo(zlib);
            }
            using (var png = File.Create(fileName))
            {
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                Chunk(png, "IHDR", header.ToArray());
                Chunk(png, "IDAT", data.ToArray());
                Chunk(png, "IEND", new byte[0]);
            }
        }

        private static int Size(StoreObject export, string name, int unset)
        {
            return export.Properties.TryGetValue(name, out Value size) ? Convert.ToInt32(size.Data) : unset;
        }

        private static void Chunk(Stream png, string type, byte[] content)
        {
            byte[] typed = System.Text.Encoding.ASCII.GetBytes(type).Concat(content).ToArray();
            png.Write(BigEndian(content.Length));
            png.Write(typed);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            png.Write(BigEndian((int)~crc));
        }

        private static byte[] BigEndian(int value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }
    }
}
