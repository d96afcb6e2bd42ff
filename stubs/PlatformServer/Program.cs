// Small working replacement for the platform server: answers GetBlobConfigByName from a folder,
// <folder>/<material id>/<blob name>, over TCP on a loopback port (length-delimited protobuf messages).
// Start: mono PlatformServer.exe <blob folder> <port>
using Google.Protobuf;
using Sense.Client.Proto;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace PlatformServer
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string folder = args[0];
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[1]));
            listener.Start();
            Console.WriteLine("listening on " + listener.LocalEndpoint);
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    try
                    {
                        NetworkStream stream = client.GetStream();
                        var request = GetBlobConfigByNameRequest.Parser.ParseDelimitedFrom(stream);
                        string path = Path.Combine(folder, request.MaterialId, request.BlobName);
                        var reply = new BlobConfigReply { IsSuccess = File.Exists(path) };
                        if (reply.IsSuccess)
                        {
                            reply.Datas.Add(new BlobData { Content = ByteString.CopyFrom(File.ReadAllBytes(path)) });
                        }
                        Console.WriteLine(request.MaterialId + "/" + request.BlobName + ": " + (reply.IsSuccess ? "sent" : "missing"));
                        reply.WriteDelimitedTo(stream);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            }
        }
    }
}
