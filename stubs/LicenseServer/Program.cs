// Stand-in for the licence service, which can't be had here: it refuses every licence (see LicenseServer).
// Usage: LicenseServer <prefix, such as http://127.0.0.1:5080/> <file for its certificate, PEM>
using System;
using System.IO;
using System.Threading;
using Eltador.License.Stubs;

using var server = new LicenseServer(args[0]);
File.WriteAllText(args[1], server.Certificate.ExportCertificatePem());
server.Start();
Console.WriteLine($"Licence service stand-in listening on {args[0]}, certificate in {args[1]}");
Thread.Sleep(Timeout.Infinite);
