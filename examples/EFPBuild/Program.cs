// Validates and builds a payroll XML for one atlas ID through EFPCore, which reaches the EFP
// service at the address in EFPBuild.exe.config, and writes the files into OUTPUT_FOLDER.
//   EFPBuild.exe ATLAS_ID PAYROLL_XML PERIOD_START PERIOD_END OUTPUT_FOLDER [Filing|Payment]
using System;
using System.IO;
using System.Linq;
using Syvetix.EFP;

namespace EFPBuild
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The sixth argument is optional, so five is the minimum; any fewer prints the usage
            // and returns 1.
            if (args.Length < 5)
            {
                Console.WriteLine("EFPBuild.exe ATLAS_ID PAYROLL_XML PERIOD_START PERIOD_END OUTPUT_FOLDER [Filing|Payment]");
                return 1;
            }
            // A value that is not an integer throws here, and the exception is not caught.
            int atlasID = int.Parse(args[0]);
            IDataProvider data = new XmlDataProvider(File.ReadAllBytes(args[1]));
            DateTime start = DateTime.Parse(args[2]), end = DateTime.Parse(args[3]);
            // Enum.Parse is case-sensitive here, so the name must match a SubmissionType member
            // exactly; without a sixth argument the type is Filing.
            SubmissionType type = args.Length > 5 ? (SubmissionType)Enum.Parse(typeof(SubmissionType), args[5]) : SubmissionType.Filing;

            EFPCore.ValidationResult validation = EFPCore.ValidateForSelfSubmit(data, type, atlasID, start, end, SourceWorkspaceType.GSC);
            Console.WriteLine("Validation: " + validation.Errors.Count + " errors");
            foreach (EFPError error in validation.Errors)
            {
                Console.WriteLine("  " + error);
            }
            // Only Blocking errors stop the run, with 2; other errors are printed and the build
            // goes ahead.
            if (validation.Errors.Any(e => e.Severity == EFPErrorSeverity.Blocking))
            {
                return 2;
            }

            // Builds with the same data, type, atlas ID and period that were validated.
            EFPCore.BuildResult build = EFPCore.BuildForSelfSubmit(data, type, atlasID, start, end, SourceWorkspaceType.GSC);
            Directory.CreateDirectory(args[4]);
            foreach (EFile file in build.Files)
            {
                // Two files of the same name overwrite each other in the output folder.
                File.WriteAllBytes(Path.Combine(args[4], file.FileName), file.FileBytes);
                Console.WriteLine("File: " + file.FileName + " (" + file.FileType + ", " + file.FileBytes.Length + " bytes)");
            }
            foreach (EFPTotal total in build.Totals)
            {
                Console.WriteLine("Total: " + total.TotalName + " = " + total.FormattedString);
            }
            foreach (EFPError error in build.Errors)
            {
                Console.WriteLine("Error: " + error);
            }
            // Returns 0 even when build.Errors is not empty.
            return 0;
        }
    }
}
