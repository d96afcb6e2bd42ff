/*
 * Checks where the "显示匹配" display gets its model contour. The first source is
 * "<id>/Pos1/model_contour.hobj" under the current directory, which Host has set to its work
 * folder. If that file is missing, the contour is fetched from the platform server and stored in
 * that file; here the server is the PlatformServer stub, run as a separate mono process on a free
 * loopback port. With nothing listening, the control is still built, shows no contour and writes
 * no file. PlatformSocketClient.Instance.Port is shared, so each test puts it back to 6100.
 */
using HalconDotNet;
using Sense.Socket.AOIClient;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Sense.Algorithm.Chip.Tests
{
    public class ModelContourTests
    {
        /// <summary>
        /// Three "row col" lines; the stub reader turns them into (x = column, y = row) points,
        /// hence the expected (20, 10), (40, 30) and (20, 50).
        /// </summary>
        private const string Contour = "10 20\n30 40\n50 20\n";

        private static bool MatchShowsContour(int id)
        {
            using (Host host = new Host(300, 300))
            {
                host.Render.IsSelectSmall = true;
                host.Render.SetHImage(Host.Image(100, 100, Color.Red), true);
                host.Click("显示匹配");
                return host.Window.Shown.Any(s => s.Object is HXLDCont c && c.Contours[0].SequenceEqual(new[] { new PointF(20, 10), new PointF(40, 30), new PointF(20, 50) }));
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port; it is released at once, so the number can
            // be handed on.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void TheContourIsReadFromThePositionsFile()
        {
            ProductInfo product = Host.Product();
            // Relative paths resolve against the work folder that Host made current.
            Directory.CreateDirectory(product.id + "/Pos1");
            File.WriteAllText(product.id + "/Pos1/model_contour.hobj", Contour);
            Assert.True(MatchShowsContour(product.id));
        }

        [Fact]
        public void AMissingContourIsFetchedFromThePlatformServerAndStored()
        {
            ProductInfo product = Host.Product();
            string blobs = Path.Combine(Host.WorkDir, "blobs");
            Directory.CreateDirectory(Path.Combine(blobs, product.materialID));
            File.WriteAllText(Path.Combine(blobs, product.materialID, "model_contour.hobj"), Contour);
            int port = FreePort();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlatformServer.exe");
            // Paths are quoted for spaces; the stub expects the blob folder and then the port, and
            // stdout is redirected to read its first line.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + blobs + "\" " + port) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process server = Process.Start(start))
            {
                try
                {
                    // ReadLine blocks until the server has printed that it listens, so the control
                    // cannot connect too early.
                    Assert.StartsWith("listening", server.StandardOutput.ReadLine());
                    PlatformSocketClient.Instance.Port = port;
                    Assert.True(MatchShowsContour(product.id));
                    // The fetched blob is stored byte for byte under the position's folder.
                    Assert.Equal(Contour, File.ReadAllText(product.id + "/Pos1/model_contour.hobj"));
                }
                finally
                {
                    PlatformSocketClient.Instance.Port = 6100;
                    // The server loops forever, so it is killed, and the port goes back to 6100
                    // for later tests.
                    server.Kill();
                }
            }
        }

        [Fact]
        public void WithNoServerTheControlIsBuiltWithoutAContour()
        {
            ProductInfo product = Host.Product();
            // A fresh port with nothing listening on it, so the connection fails.
            PlatformSocketClient.Instance.Port = FreePort();
            try
            {
                Assert.False(MatchShowsContour(product.id));
                // A failed fetch leaves no contour file behind.
                Assert.False(File.Exists(product.id + "/Pos1/model_contour.hobj"));
            }
            finally
            {
                PlatformSocketClient.Instance.Port = 6100;
            }
        }
    }
}
