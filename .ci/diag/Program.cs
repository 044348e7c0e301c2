// diag <rsp>@<projectdir> [...] : one compilation of the sources of every response file (csc command lines captured from
// the build), with their references (minus the projects' own outputs); prints every error, method bodies included
// (csc stops at declaration errors and hides those).
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
var parsed = args.Select(a => a.Split('@')).Select(a => CSharpCommandLineParser.Default.Parse(
    CSharpCommandLineParser.SplitCommandLineIntoArguments(File.ReadAllText(a[0]), true), a[1], null)).ToList();
var cl = parsed[0];
var srcs = parsed.SelectMany(p => p.SourceFiles.Select(f => Path.GetFullPath(f.Path))).Distinct().ToList();
var trees = srcs.AsParallel().Select(f => CSharpSyntaxTree.ParseText(File.ReadAllText(f), cl.ParseOptions, f)).ToList();
var own = new HashSet<string>(new[] { "ServerManager.Lib.dll", "ServerManagerService.dll", "ServerManagerService.exe" });
var refs = parsed.SelectMany(p => p.MetadataReferences.Select(r => r.Reference)).Where(r => !own.Contains(Path.GetFileName(r)))
    .GroupBy(Path.GetFileName).Select(g => (MetadataReference)MetadataReference.CreateFromFile(g.First())).ToList();
var comp = CSharpCompilation.Create("x", trees, refs, cl.CompilationOptions.WithOutputKind(OutputKind.DynamicallyLinkedLibrary));
var diags = new System.Collections.Concurrent.ConcurrentBag<Diagnostic>();
foreach (var d in comp.GetDeclarationDiagnostics()) if (d.Severity == DiagnosticSeverity.Error && d.Location.SourceTree == null) diags.Add(d);
trees.AsParallel().ForAll(t => { foreach (var d in comp.GetSemanticModel(t).GetDiagnostics()) if (d.Severity == DiagnosticSeverity.Error) diags.Add(d); });
foreach (var d in diags.OrderBy(d => d.Location.SourceTree?.FilePath).ThenBy(d => d.Location.SourceSpan.Start)) {
  var p = d.Location.GetLineSpan();
  Console.WriteLine($"{p.Path}({p.StartLinePosition.Line + 1},{p.StartLinePosition.Character + 1}): error {d.Id}: {d.GetMessage()}");
}
