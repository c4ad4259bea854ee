/*
 * Checks that two identification items under one result become two hits with the expected keys and
 * values.
 */
using System.IO;
using System.Linq;
using ByonicImportExport;
using MsmsImportExport;
using Xunit;

public class ReaderTest
{
    [Fact]
    public void LoadReadsEveryHit()
    {
        // Location 1 and name Oxidation join as "1:Oxidation", and evidence E leads through D to
        // accession P02769.
        var xml = @"<MzIdentML xmlns='http://psidev.info/psi/pi/mzIdentML/1.2'>
<DBSequence id='D' accession='P02769'/>
<Peptide id='P'><PeptideSequence>MCTVASLR</PeptideSequence><Modification location='1'><cvParam name='Oxidation'/></Modification></Peptide>
<PeptideEvidence id='E' dBSequence_ref='D'/>
<SpectrumIdentificationResult>
<SpectrumIdentificationItem peptide_ref='P'><PeptideEvidenceRef peptideEvidence_ref='E'/><cvParam accession='MS:1002309' value='5'/><cvParam accession='MS:1002311' value='7.2'/></SpectrumIdentificationItem>
<SpectrumIdentificationItem peptide_ref='P'><PeptideEvidenceRef peptideEvidence_ref='E'/><cvParam accession='MS:1002309' value='3.5'/></SpectrumIdentificationItem>
<cvParam accession='MS:1000796' value='scan 12'/>
</SpectrumIdentificationResult></MzIdentML>";
        var hits = ByonicMzMLImporter.Load(new StringReader(xml)).ReadHits().Select(h => ((PeptideSearchHit)h).ToExportFormat()).ToList();
        // The keys must come back in the order the hit initializer adds them.
        Assert.Equal(new[] { "Title", "Sequence", "Modifications", "Score", "Accession" }, hits[0].Keys);
        // The first item expects 7.2, not 5, so MS:1002311 must be tried before MS:1002309.
        Assert.Equal(new object[] { "scan 12", "MCTVASLR", "1:Oxidation", 7.2, "P02769", "scan 12", "MCTVASLR", "1:Oxidation", 3.5, "P02769" }, hits.SelectMany(h => h.Values));
    }
}
