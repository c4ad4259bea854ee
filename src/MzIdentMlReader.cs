/*
 * Turns mzIdentML XML into one PeptideSearchHit per SpectrumIdentificationItem. Load parses the
 * whole document and keeps an ordered array of score accessions. ReadHits indexes Peptide,
 * PeptideEvidence and DBSequence elements by id, then follows each item's references through those
 * indexes and reads cvParam values through CvValue.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MsmsImportExport
{
    public class MzIdentMlReader
    {
        private XDocument document;
        /// <summary>
        /// Taken from the root element, so lookups match whatever default namespace the loaded
        /// document declares.
        /// </summary>
        private XNamespace ns => document.Root.Name.Namespace;
        private string[] scoreTags;

        public static MzIdentMlReader Load(TextReader reader, string[] peptideContainerTags)
        {
            return new MzIdentMlReader { document = XDocument.Load(reader), scoreTags = peptideContainerTags };
        }

        public IEnumerable<object> ReadHits()
        {
            var peptides = Index("Peptide");
            var evidence = Index("PeptideEvidence");
            var sequences = Index("DBSequence");

            foreach (XElement item in document.Descendants(ns + "SpectrumIdentificationItem"))
            {
                XElement peptide = peptides[(string)item.Attribute("peptide_ref")];
                // Title comes from the parent result, so sibling items share it. Score uses the
                // first tag, in array order, that the item carries; First throws if it carries
                // none.
                yield return new PeptideSearchHit
                {
                    { "Title", CvValue(item.Parent, "MS:1000796") },
                    { "Sequence", (string)peptide.Element(ns + "PeptideSequence") },
                    { "Modifications", string.Join(";", peptide.Elements(ns + "Modification").Select(m => m.Attribute("location").Value + ":" + m.Element(ns + "cvParam").Attribute("name").Value)) },
                    { "Score", double.Parse(scoreTags.Select(tag => CvValue(item, tag)).First(value => value != null), CultureInfo.InvariantCulture) },
                    { "Accession", string.Join(";", item.Elements(ns + "PeptideEvidenceRef").Select(r => sequences[evidence[r.Attribute("peptideEvidence_ref").Value].Attribute("dBSequence_ref").Value].Attribute("accession").Value)) }
                };
            }
        }

        private Dictionary<string, XElement> Index(string name)
        {
            // An element with no id, or two sharing one, throws here.
            return document.Descendants(ns + name).ToDictionary(e => e.Attribute("id").Value);
        }

        private string CvValue(XElement element, string accession)
        {
            // Null when no cvParam has that accession or it has no value.
            return (string)element.Elements(ns + "cvParam").FirstOrDefault(p => (string)p.Attribute("accession") == accession)?.Attribute("value");
        }
    }

    public class PeptideSearchHit : Dictionary<string, object>
    {
        public Dictionary<string, object> ToExportFormat()
        {
            return this;
        }
    }
}
