/*
 * Fetches a named configuration blob from the platform server, opening a new TCP connection for
 * each call. The singleton client supplies the host and port. The request is written as one
 * length-prefixed protobuf message, and one length-prefixed reply is read back. Failures inside
 * the connection block are logged and become a reply with IsSuccess false, so callers check that
 * flag.
 */
using Google.Protobuf;
using Sense.Algorithm.Chip;
using Sense.Client.Proto;
using System;
using System.Net.Sockets;

namespace Sense.Socket.AOIClient
{
    /// <summary>平台服务器客户端，地址和端口默认为本机</summary>
    public class PlatformSocketClient
    {
        public static PlatformSocketClient Instance { get; } = new PlatformSocketClient();

        public string Host { get; set; } = "localhost";
        public int Port { get; set; } = 6100;
    }

    public static class PlatformSocketHandler
    {
        private const int TimeoutMs = 3000;    // 连接和收发超时

        /// <summary>按名称向平台取配置文件，连接失败返回 IsSuccess=false</summary>
        public static BlobConfigReply GetBlobConfigByName(PlatformSocketClient client, string materialID, string blobName, string extra)
        {
            // Protobuf string fields throw on null, so a null material id or extra is sent as an
            // empty string.
            var request = new GetBlobConfigByNameRequest { MaterialId = materialID ?? "", BlobName = blobName, Extra = extra ?? "" };
            try
            {
                using (TcpClient tcp = new TcpClient())
                {
                    tcp.ReceiveTimeout = TimeoutMs;
                    tcp.SendTimeout = TimeoutMs;
                    // The socket timeouts do not cover connecting, so the connect task is waited
                    // on for at most three seconds.
                    if (!tcp.ConnectAsync(client.Host, client.Port).Wait(TimeoutMs))
                    {
                        throw new TimeoutException("connect timeout");
                    }
                    NetworkStream stream = tcp.GetStream();
                    request.WriteDelimitedTo(stream);
                    return BlobConfigReply.Parser.ParseDelimitedFrom(stream);
                }
            }
            catch (Exception ex)
            {
                AppLog.Error("GetBlobConfigByName " + blobName + " failed: " + client.Host + ":" + client.Port, ex);
                return new BlobConfigReply { IsSuccess = false };
            }
        }
    }
}
