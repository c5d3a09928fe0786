// Stand-in for the Plataforma do Contador's server, which isn't to be had: receives the posted
// fiscal documents on this machine and keeps each one that is XML in a folder.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace Receptor
{
    public static class Program
    {
        /// <summary>
        /// Receptor.exe http://127.0.0.1:8085/ pasta
        /// </summary>
        public static void Main(string[] args)
        {
            Iniciar(args[0], args[1]);
            Console.WriteLine("Recebendo em " + args[0] + " -> " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Iniciar(string endereco, string pasta)
        {
            Directory.CreateDirectory(pasta);
            var listener = new HttpListener();
            listener.Prefixes.Add(endereco);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        Responder(listener.GetContext(), pasta);
                    }
                    catch (Exception) { }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        /// <summary>
        /// A body that parses as XML is stored and answered 200; any other gets 400 with the
        /// parser's message.
        /// </summary>
        private static void Responder(HttpListenerContext contexto, string pasta)
        {
            var corpo = new MemoryStream();
            contexto.Request.InputStream.CopyTo(corpo);
            var resposta = "OK";
            try
            {
                corpo.Position = 0;
                new XmlDocument().Load(corpo);
                File.WriteAllBytes(Path.Combine(pasta, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + Guid.NewGuid().ToString("N") + ".xml"), corpo.ToArray());
            }
            catch (XmlException ex)
            {
                contexto.Response.StatusCode = 400;
                resposta = ex.Message;
            }
            var bytes = Encoding.UTF8.GetBytes(resposta);
            contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
            contexto.Response.Close();
        }
    }
}
