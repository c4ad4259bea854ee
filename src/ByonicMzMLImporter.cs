/*
 * Lets the user pick one or more mzIdentML result files in a dialog, parses each file with an
 * MzIdentMlReader, and returns every hit converted to an export dictionary. The import is exposed
 * through MEF export attributes and metadata. Load supplies the fixed peptide container tags the
 * reader needs.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using MsmsImportExport;
using System.Windows.Forms;

namespace ByonicImportExport
{
    public static class ByonicMzMLImporter
    {
        [Export("Nonlinear.Rothbury.Lcms.ProteinIdImportMethod2")]
        [ExportMetadata("Title", "Protein Metrics Byonic (.mgf & .mzid)")]
        [ExportMetadata("MsmsExportMethod", "MgfFileBuiltIn")]
        [ExportMetadata("Identifier", "233D9C5E-B9D2-4801-AB0F-CF0834FE5588")]
        public static IEnumerable<IDictionary<string, object>> ImportMzMl()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Byonic mzIdentML files (*.mzid)|*.mzid|Xml (.xml)|*.xml";
                dialog.Multiselect = true;
                dialog.SupportMultiDottedExtensions = true;
                dialog.Title = "Import search results";

                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    // Cancelling returns null rather than an empty list.
                    return null;
                }

                List<IDictionary<string, object>> res = new List<IDictionary<string, object>>();

                foreach (string fileToParse in dialog.FileNames)
                {
                    FileInfo byonicResultsFile = new FileInfo(fileToParse);

                    // The file is opened read-only and shared for reading, so other readers can
                    // still open it.
                    using (var readStream = byonicResultsFile.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (StreamReader reader = new StreamReader(readStream))
                    {
                        MzIdentMlReader msmsReader = Load(reader);
                        // Each hit is cast to PeptideSearchHit, so a hit of any other type throws
                        // InvalidCastException; hits from all files are appended in selection
                        // order.
                        res.AddRange(msmsReader.ReadHits().Select(h => ((PeptideSearchHit)h).ToExportFormat()));
                    }
                }

                return res;
            }

        }

        public static MzIdentMlReader Load(TextReader reader)
        {
            string[] peptideContainerTags = new[] { "MS:1002311", "MS:1002309" };
            return MzIdentMlReader.Load(reader, peptideContainerTags);
        }
    }
}
