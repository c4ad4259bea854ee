// Stands in for the host program: starts the plug-in's MEF export as the host does.
using System.ComponentModel.Composition.Hosting;
var container = new CompositionContainer(new AssemblyCatalog(typeof(ByonicImportExport.ByonicMzMLImporter).Assembly));
var hits = container.GetExportedValue<Func<IEnumerable<IDictionary<string, object>>>>("Nonlinear.Rothbury.Lcms.ProteinIdImportMethod2")();
Console.WriteLine(hits == null ? "Import cancelled" : string.Join(Environment.NewLine, hits.Select(hit => string.Join(" ", hit.Values))));
