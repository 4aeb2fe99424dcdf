/*
 * nine files, three each of images, links and names, are served by a local TCP listener that
 * stands as the HTTP proxy, and the menu must show the names and images and open a store link for
 * each promo. The downloads finish while the game is already running, so the test polls. A dead
 * proxy then shows what the menu falls back on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class PromoTests {
	//a 2 x 3 PNG
	static readonly byte[] image = Convert.FromBase64String ("iVBORw0KGgoAAAANSUhEUgAAAAIAAAADCAIAAAA2iEnWAAAAEElEQVR4nGP4z8AARAwoFABE0AX7pM/egAAAAABJRU5ErkJggg==");

	[Fact]
	public void PromoPanelShowsTheDownloadsAndOpensTheirLinks () {
		PlayerPrefs.DeleteAll ();
		Dictionary<string, byte[]> files = new Dictionary<string, byte[]> { { "one.jpg", image }, { "two.jpg", image }, { "three.jpg", image } };
		for (int i = 1; i <= 3; i++) {
			files ["link" + i + ".txt"] = Encoding.UTF8.GetBytes ("com.example.promo" + i);
			files ["name" + i + ".txt"] = Encoding.UTF8.GetBytes ("Promo " + i);
		}
		// port 0 lets the system pick a free port, read back for the proxy address.
		TcpListener server = new TcpListener (IPAddress.Loopback, 0);
		server.Start ();
		Task.Run (() => Serve (server, files));
		//promo.example, through a proxy on this machine
		HttpClient.DefaultProxy = new WebProxy ("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		try {
			Game g = new Game ();
			string opened = "";
			// up to 500 rounds 10 ms apart, pressing _1, _2 and _3 each round, until all three
			// links open and every sprite and name is set.
			for (int i = 0; i < 500 && !(opened.Contains ("promo1") && opened.Contains ("promo2") && opened.Contains ("promo3") && g.menu.temp.All (t => t.sprite) && g.menu.nametxt.All (t => t.text != "")); i++) {
				Thread.Sleep (10);
				opened = GameTests.Run (g, "_1", "_2", "_3");
			}
			Assert.Equal (new[] { "Promo 1", "Promo 2", "Promo 3" }, g.menu.nametxt.Select (t => t.text));
			Assert.All (g.menu.temp, t => Assert.Equal (3, t.sprite.texture.height));
			// _1 runs first, so its link is the first line printed.
			Assert.StartsWith ("Open URL: https://play.google.com/store/apps/details?id=com.example.promo1" + Environment.NewLine, opened);
		} finally {
			server.Stop ();
		}

		HttpClient.DefaultProxy = new WebProxy ("http://127.0.0.1:1");
		// with the dead proxy the downloads fail, so _1 opens a fixed store id, the first image
		// stays empty, and RateIt opens a fixed id of its own.
		Game none = new Game ();
		Thread.Sleep (200);
		Assert.Contains ("id=com.example.unicornrun3d", GameTests.Run (none, "frames 1", "_1"));
		Assert.Null (none.menu.temp [0].sprite);
		Assert.Contains ("id=com.example.krishna.balarama.run", GameTests.Run (none, "RateIt"));
	}

	static void Serve (TcpListener server, Dictionary<string, byte[]> files) {
		try {
			while (true) {
				using (TcpClient client = server.AcceptTcpClient ())
				using (NetworkStream stream = client.GetStream ()) {
					StreamReader reader = new StreamReader (stream);
					// a proxied request line carries the full URL as its second word; the headers
					// are read up to the blank line, and the file is picked by the part after the
					// last slash.
					string url = reader.ReadLine ().Split (' ') [1];
					while (!string.IsNullOrEmpty (reader.ReadLine ())) {
					}
					byte[] body = files [url.Substring (url.LastIndexOf ('/') + 1)];
					// Content-Length with Connection: close marks the end of each reply, and the
					// using blocks close the connection, so each connection serves one request.
					stream.Write (Encoding.ASCII.GetBytes ("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
					stream.Write (body);
				}
			}
		} catch (SocketException) {
			//the server stopped
		}
	}
}
