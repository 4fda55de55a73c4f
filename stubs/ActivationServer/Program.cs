// Stand-in for the activation server, which can't be had here. It listens on port 3128 and answers
// init.php (the registration form, from form.<lang>.xml beside it) and get_acode.php, sent through it as a
// proxy or straight to it. Like any licence server's stand-in it refuses every activation.
// Started with -user NAME -password TEXT it is a proxy that needs those credentials.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace ActivationServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            string credentials = null;
            if (args.Length == 4 && args[0] == "-user" && args[2] == "-password")
                credentials = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(args[1] + ":" + args[3]));

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:3128/");
            listener.Start();
            Console.WriteLine("Listening on port 3128");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                HttpListenerResponse response = context.Response;
                Console.WriteLine(request.HttpMethod + " " + request.RawUrl);

                string lang = request.QueryString["lang"] == "ru" ? "ru" : "en";
                string page = null;
                if (credentials != null && request.Headers["Proxy-Authorization"] != credentials)
                {
                    response.StatusCode = 407;
                    response.AddHeader("Proxy-Authenticate", "Basic realm=\"activation\"");
                }
                else if (request.Url.AbsolutePath == "/activation/init.php")
                    page = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "form." + lang + ".xml"));
                else if (request.Url.AbsolutePath == "/activation/get_acode.php")
                    page = new XElement("page", new XAttribute("lang", lang),
                        new XElement("activation", new XAttribute("error_code", "5")),
                        new XElement("errors", new XElement("error", new XAttribute("code", "5"),
                            "Product " + request.QueryString["product_id"] + " with licence " + request.QueryString["license"] + " can't be activated."))).ToString();
                else
                    response.StatusCode = 404;

                if (page != null)
                {
                    byte[] body = Encoding.GetEncoding(lang == "ru" ? "windows-1251" : "windows-1252").GetBytes(page);
                    response.ContentType = "text/xml";
                    response.OutputStream.Write(body, 0, body.Length);
                }
                response.Close();
            }
        }
    }
}
