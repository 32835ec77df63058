// Stand-in for the Wherigo compile web service that Urwigo's online compile calls through the WCF client
// WherigoCom.CartridgeCompileSoapClient (endpoint "CartridgeCompileSoap12"). It answers the SOAP 1.2 CompileGWZFile
// request on http://localhost:<port>/ (any path): unpacks the .gwz, compiles it with the zones-linker stand-in and
// returns the .gwc as CompileGWZFileResult; a bad package or request comes back as a SOAP fault.
// Accounts are not checked. Start: dotnet run --project stubs/CompileService -- 5180

using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Groundspeak.Wherigo.ZonesLinker;
using ZonesLinker;

namespace CompileService
{
	/// <summary>
	/// The compile service: an HTTP listener answering CompileGWZFile.
	/// </summary>
	public static class Program
	{
		private static readonly XNamespace m_soap = "http://www.w3.org/2003/05/soap-envelope";
		private static readonly XNamespace m_service = "http://www.wherigo.com/services/";

		/// <summary>
		/// Serves until the process is stopped; the only argument is the port.
		/// </summary>
		public static int Main(string[] args)
		{
			int port;
			if (args.Length != 1 || !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: CompileService <port>");
				return 2;
			}

			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://localhost:" + port + "/");
			listener.Start();
			Console.WriteLine("Compile service listening on http://localhost:" + port + "/");
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Answer(context);
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine(ex);
				}
				finally
				{
					context.Response.Close();
				}
			}
		}

		private static void Answer(HttpListenerContext context)
		{
			if (context.Request.HttpMethod != "POST")
			{
				context.Response.StatusCode = 405;
				return;
			}

			XElement reply;
			try
			{
				XElement request;
				try
				{
					request = XDocument.Load(context.Request.InputStream).Root
						.Element(m_soap + "Body")?.Element(m_service + "CompileGWZFile");
				}
				catch (XmlException ex)
				{
					throw new FaultException(ex.Message);
				}
				if (request == null)
					throw new FaultException("The request is no SOAP 1.2 CompileGWZFile message.");
				byte[] gwc = Compile(
					ReadPackage(request.Element(m_service + "cartridgeFile")),
					ReadDevice(request.Element(m_service + "deviceType")),
					(string)request.Element(m_service + "username") ?? "");
				reply = new XElement(m_service + "CompileGWZFileResponse",
					new XElement(m_service + "CompileGWZFileResult", Convert.ToBase64String(gwc)));
				Console.WriteLine("Compiled a cartridge of " + gwc.Length + " bytes.");
			}
			catch (FaultException ex)
			{
				reply = Fault("Sender", ex.Message);
			}
			catch (Exception ex)
			{
				reply = Fault("Receiver", ex.Message);
			}

			if (reply.Name == m_soap + "Fault")
			{
				Console.WriteLine("Fault: " + reply.Value);
				context.Response.StatusCode = 500;
			}
			byte[] body = Encoding.UTF8.GetBytes(new XDocument(
				new XElement(m_soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", m_soap.NamespaceName),
					new XElement(m_soap + "Body", reply))).ToString(SaveOptions.DisableFormatting));
			context.Response.ContentType = "application/soap+xml; charset=utf-8";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
		}

		private static byte[] ReadPackage(XElement element)
		{
			try
			{
				return Convert.FromBase64String((string)element ?? "");
			}
			catch (FormatException)
			{
				throw new FaultException("cartridgeFile is not base64.");
			}
		}

		/// <summary>
		/// The wire value of WherigoCom.DeviceType, as the zones linker's device (win32 or symbian).
		/// </summary>
		private static DeviceType ReadDevice(XElement element)
		{
			DeviceType device;
			string name = (string)element ?? "";
			if (!Enum.TryParse(name, false, out device) || !Enum.IsDefined(typeof(DeviceType), device))
				throw new FaultException("Unknown deviceType '" + name + "'.");
			return device;
		}

		/// <summary>
		/// Unpacks the .gwz into a temporary folder and compiles its Lua file (_cartridge.lua, or the only .lua in it)
		/// for the user, with the cartridge's own GUID and a new completion code.
		/// </summary>
		private static byte[] Compile(byte[] package, DeviceType device, string username)
		{
			string folder = Path.Combine(Path.GetTempPath(), "gwz-" + Guid.NewGuid().ToString("D"));
			try
			{
				try
				{
					ZipFile.ExtractToDirectory(new MemoryStream(package), folder);
				}
				catch (Exception ex) when (ex is InvalidDataException || ex is IOException)
				{
					throw new FaultException("The cartridge package is no .gwz: " + ex.Message);
				}
				string[] luaFiles = Directory.GetFiles(folder, "*.lua");
				string luaFile = luaFiles.FirstOrDefault(x => Path.GetFileName(x) == "_cartridge.lua")
					?? (luaFiles.Length == 1 ? luaFiles[0] : null);
				if (luaFile == null)
					throw new FaultException("The cartridge package holds no single cartridge .lua file.");

				string gwcFile = Path.Combine(folder, "cartridge.gwc");
				try
				{
					new UrwigoZonesLinker().CreateZonesFile2(File.ReadAllText(luaFile), folder, gwcFile,
						null, username, -1, Guid.NewGuid().ToString("N").Substring(0, 15).ToUpperInvariant(), device, EngineVersion.VER09);
				}
				catch (Exception ex) when (ex is InvalidOperationException || ex is IOException || ex is InvalidDataException)
				{
					throw new FaultException(ex.Message);
				}
				return File.ReadAllBytes(gwcFile);
			}
			finally
			{
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
			}
		}

		private static XElement Fault(string code, string reason)
		{
			return new XElement(m_soap + "Fault",
				new XElement(m_soap + "Code", new XElement(m_soap + "Value", "soap:" + code)),
				new XElement(m_soap + "Reason", new XElement(m_soap + "Text",
					new XAttribute(XNamespace.Xml + "lang", "en"), reason)));
		}

		/// <summary>
		/// A fault of the request or package, answered as soap:Sender.
		/// </summary>
		private sealed class FaultException : Exception
		{
			public FaultException(string message) : base(message)
			{
			}
		}
	}
}
