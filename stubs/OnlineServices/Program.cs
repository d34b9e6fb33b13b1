// Stand-in for the vendor's online services: the connectivity probe, the distributor list, the
// xservice.cgi serial lookup and licence checks, and the activation service. It stands in for a
// licence server, so it refuses every lookup, check and activation; nothing is ever granted.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace OnlineServices
{
	/// <summary>
	/// HTTP server on 127.0.0.1 that the program reaches as its proxy: requests carry absolute URIs
	/// for any host and are answered by path alone. Usage: OnlineServices.exe [port].
	/// </summary>
	internal static class Program
	{
		private const int DefaultPort = 8480;
		private const string DistributorFile = "distributor_hosts.txt";

		private static int Main(string[] args)
		{
			int port = DefaultPort;
			if (args.Length > 0 && !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("Usage: OnlineServices.exe [port]");
				return 2;
			}
			var listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("Online services stand-in listening on 127.0.0.1:{0}", port);
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				ThreadPool.QueueUserWorkItem(state => Serve(client));
			}
		}

		#region Request handling

		private static void Serve(TcpClient client)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				try
				{
					string[] requestLine = ReadLine(stream).Split(' ');
					if (requestLine.Length < 3)
						return;
					string method = requestLine[0];
					string target = requestLine[1];
					int contentLength = 0;
					bool expectContinue = false;
					string line;
					while ((line = ReadLine(stream)) != string.Empty)
					{
						int colon = line.IndexOf(':');
						if (colon < 0)
							continue;
						string name = line.Substring(0, colon).Trim();
						string value = line.Substring(colon + 1).Trim();
						if (name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
							int.TryParse(value, out contentLength);
						else if (name.Equals("Expect", StringComparison.OrdinalIgnoreCase))
							expectContinue = value.Equals("100-continue", StringComparison.OrdinalIgnoreCase);
					}
					if (expectContinue)
						Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
					var body = new byte[contentLength];
					for (int read = 0, n; read < contentLength; read += n)
					{
						n = stream.Read(body, read, contentLength - read);
						if (n == 0)
							throw new IOException("Connection closed before the whole body arrived.");
					}

					Uri uri = target.StartsWith("/") ? new Uri("http://localhost" + target) : new Uri(target);
					int code;
					string reply = Answer(method, uri.AbsolutePath, Encoding.ASCII.GetString(body), out code);
					Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1} {2} ({3} bytes) -> {4} {5}", DateTime.Now, method, target, contentLength, code, reply.TrimEnd('\n').Replace("\n", " | "));
					Respond(stream, code, reply);
				}
				catch (Exception ex)
				{
					Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss} request failed: {1}", DateTime.Now, ex.Message);
				}
			}
		}

		private static string Answer(string method, string path, string body, out int code)
		{
			code = 200;
			if (method == "GET" && path == "/")
				return "online";
			if (method == "GET" && path.EndsWith("/" + DistributorFile))
				return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DistributorFile));
			if (method == "POST" && path.EndsWith("/xservice.cgi"))
				return AnswerService(body);
			if (method == "POST" && path.EndsWith(".cgi"))
				return AnswerActivation(body);
			code = 404;
			return "Not found";
		}

		/// <summary>
		/// xservice.cgi: "status ..." with a negative status for every request.
		/// </summary>
		private static string AnswerService(string body)
		{
			switch (FormValue(body, "n"))
			{
				case "B":
					return "-1 serial number not found";
				case "C":
					return "-1 licence not found";
				case "D":
					return "-1 licence not valid";
				case "F":
					return "-1 add-on licence not valid";
				default:
					return "-2 unknown request";
			}
		}

		/// <summary>
		/// Activation service: a request in the format "id=escaped hardware id" is refused with
		/// result 1, anything else with result 2.
		/// </summary>
		private static string AnswerActivation(string body)
		{
			string hardwareId = body.StartsWith("id=") && body.IndexOf('&') < 0 ? Uri.UnescapeDataString(body.Substring(3)) : string.Empty;
			if (hardwareId.Trim().Length == 0)
				return FormatActivationReply(2, "Request is not an activation request");
			return FormatActivationReply(1, "No licence is issued for this hardware id");
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Writes the activation reply: "length checksum", a newline, then the body "result", a
		/// newline, and the text; length counts the body's characters and checksum is the sum of
		/// their codes modulo 65536. Kept in step with the program's ActivationMessageFormatClient.
		/// </summary>
		private static string FormatActivationReply(int result, string text)
		{
			string body = result + "\n" + text;
			int checksum = 0;
			foreach (char c in body)
				checksum = (checksum + c) & 0xFFFF;
			return body.Length + " " + checksum + "\n" + body;
		}

		private static string FormValue(string body, string name)
		{
			foreach (string pair in body.Split('&'))
			{
				if (pair.StartsWith(name + "="))
					return pair.Substring(name.Length + 1);
			}
			return null;
		}

		private static string ReadLine(Stream stream)
		{
			var line = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) != '\n')
			{
				if (b < 0)
					throw new IOException("Connection closed in the request head.");
				if (b != '\r')
					line.Append((char)b);
			}
			return line.ToString();
		}

		private static void Respond(Stream stream, int code, string reply)
		{
			byte[] content = Encoding.ASCII.GetBytes(reply);
			Write(stream, string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: text/plain\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n",
				code, code == 200 ? "OK" : "Not Found", content.Length));
			stream.Write(content, 0, content.Length);
		}

		private static void Write(Stream stream, string text)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}

		#endregion
	}
}
