// Stand-in for the maker's update service (the server behind Syvetix.GSUtils.Transmit). It answers
// from data/updates/catalog.xml: each <Update Key=".." File=".." Version=".." Kind="File|SQL|CNK"
// Transparent="true|false" Description=".."/> names a package file kept at data/updates/KEY/FILE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using Syvetix.GSUtils;
using Syvetix.GSUtils.UpdateServiceSpace;

namespace ServiceStandIn
{
    [ServiceContract(Name = "UpdateServiceSoap", Namespace = StandIn.Ns)]
    public interface IUpdateService
    {
        [OperationContract(Action = StandIn.Ns + "GetNeededUpdates")]
        [XmlSerializerFormat]
        UpdateFile[] GetNeededUpdates(FileInfoRequest[] requests, string dbname);

        [OperationContract(Action = StandIn.Ns + "GetUpdateFile")]
        [XmlSerializerFormat]
        byte[] GetUpdateFile(string updateKey, string fileName);

    }

    public partial class StandIn : IUpdateService
    {
        public const string Ns = "http://www.payrollvendor.example/webservices/updateservice/";

        private static string UpdatesFolder { get { return Path.Combine(Program.DataFolder, "updates"); } }

        private static string PackageFile(string key, string file)
        {
            return Path.Combine(UpdatesFolder, key.Replace('\\', Path.DirectorySeparatorChar), file);
        }

        /// <summary>
        /// A package is needed when the folder lacks the file, holds an older version of it, or,
        /// where neither copy has a version, holds other contents.
        /// </summary>
        public UpdateFile[] GetNeededUpdates(FileInfoRequest[] requests, string dbname)
        {
            XElement catalog = XElement.Load(Path.Combine(UpdatesFolder, "catalog.xml"));
            List<UpdateFile> needed = new List<UpdateFile>();
            foreach (FileInfoRequest request in requests ?? new FileInfoRequest[0])
            {
                foreach (XElement package in catalog.Elements("Update").Where(u => (string)u.Attribute("Key") == request.UpdateKey))
                {
                    string file = (string)package.Attribute("File");
                    string version = (string)package.Attribute("Version");
                    ClientFile have = (request.Files ?? new ClientFile[0]).FirstOrDefault(f => string.Equals(f.Name, file, StringComparison.OrdinalIgnoreCase));
                    bool need = have == null
                        || (version != null && have.Version != null ? new Version(have.Version) < new Version(version)
                            : have.Hash != Transmit.HashOf(File.ReadAllBytes(PackageFile(request.UpdateKey, file))));
                    if (need)
                    {
                        needed.Add(new UpdateFile
                        {
                            UpdateKey = request.UpdateKey,
                            FileName = file,
                            Version = version,
                            Kind = (string)package.Attribute("Kind") ?? "File",
                            Transparent = (bool?)package.Attribute("Transparent") ?? true,
                            Description = (string)package.Attribute("Description")
                        });
                    }
                }
            }
            Console.WriteLine("GetNeededUpdates for " + string.Join(", ", (requests ?? new FileInfoRequest[0]).Select(r => r.UpdateKey)) + " (db " + dbname + "): " + needed.Count);
            return needed.ToArray();
        }

        public byte[] GetUpdateFile(string updateKey, string fileName)
        {
            Console.WriteLine("GetUpdateFile " + updateKey + " " + fileName);
            return File.ReadAllBytes(PackageFile(updateKey, fileName));
        }
    }
}
