// Stand-in for the game's remote config server: answers proxy-form GETs ("GET http://host/path") with the file <folder>/<host>/<path>.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

static class Program
{
	static string root;

	// Arguments: [port] [folder]; the port may come from CONFIG_SERVER_PORT, the folder defaults to the files copied beside the program.
	static void Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("CONFIG_SERVER_PORT");
		root = Path.GetFullPath(args.Length > 1 ? args[1] : AppContext.BaseDirectory);
		// Listens on loopback only, so unlike a remote config server it is reached only from this
		// machine; with no port given the system picks a free one, shown in the log line.
		var listener = new TcpListener(IPAddress.Loopback, string.IsNullOrEmpty(port) ? 0 : int.Parse(port));
		listener.Start();
		Console.Error.WriteLine("config server on " + listener.LocalEndpoint + " serving " + root);
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			Task.Run(() => Serve(client));
		}
	}

	static void Serve(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			try
			{
				var reader = new StreamReader(stream, Encoding.ASCII);
				string[] request = (reader.ReadLine() ?? "").Split(' ');
				string host = null, line;
				while (!string.IsNullOrEmpty(line = reader.ReadLine()))
					if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line.Substring(5).Trim();
				byte[] body = request.Length == 3 && request[0] == "GET" ? Find(request[1], host) : null;
				string head = body != null ? "200 OK" : "404 Not Found";
				Console.Error.WriteLine("config server: " + string.Join(" ", request) + " -> " + head);
				body = body ?? Encoding.ASCII.GetBytes("not found\n");
				byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + head + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(header, 0, header.Length);
				stream.Write(body, 0, body.Length);
			}
			catch (IOException) {}
		}
	}

	// The bytes of the file a request target names, or null.
	static byte[] Find(string target, string hostHeader)
	{
		if (target.StartsWith("/")) target = "http://" + hostHeader + target;
		if (!Uri.TryCreate(target, UriKind.Absolute, out Uri uri) || uri.Scheme != "http") return null;
		string file = Path.GetFullPath(Path.Combine(root, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/')));
		if (!file.StartsWith(Path.Combine(root, uri.Host) + Path.DirectorySeparatorChar) || !File.Exists(file)) return null;
		return File.ReadAllBytes(file);
	}
}
