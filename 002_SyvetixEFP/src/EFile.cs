/*
 * Holds one file's bytes and name with its type, spec ID, subtype and a primary flag; the
 * parameterless constructor sets FileType to "EFile".
 */
namespace Syvetix.EFP
{
    public class EFile
    {
        public EFile()
        {
            FileType = "EFile";
        }
        public EFile(string fileType)
        {
            FileType = fileType;
        }


        public string FileType { get; set; }
        public int SpecID { get; set; }
        public string FileName { get; set; }
        public byte[] FileBytes { get; set; }
        public bool IsPrimary { get; set; }
        public string SubType { get; set; }
    }
}
