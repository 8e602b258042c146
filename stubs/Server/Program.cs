// Stand-in for the company server: serves the app settings (an IniSettings XML document read from a
// file at each request) at /appsettings8/ and takes the e-book mail request at /ebooksendmail/
// (printed, answered OK). Usage: Server [--port N] [--settings FILE]   (defaults 5080, settings.xml)
// Listen and Serve also run it inside another program (the tests) on a thread of its own.
using System;
using System.IO;
using System.Net;
using System.Text;

public static class SettingsServer
{
    static int Main(string[] args)
    {
        int port = 5080;
        string settingsFile = Path.Combine(AppContext.BaseDirectory, "settings.xml");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--settings") settingsFile = Path.GetFullPath(args[i + 1]);
            else { Console.Error.WriteLine("usage: Server [--port N] [--settings FILE]"); return 2; }
        }

        HttpListener listener = Listen(port);
        Console.WriteLine("server listening on 127.0.0.1:" + port + ", settings " + settingsFile);
        Serve(listener, settingsFile);
        return 0;
    }

    public static HttpListener Listen(int port)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        return listener;
    }

    // Answers requests until the listener is stopped.
    public static void Serve(HttpListener listener, string settingsFile)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException) { return; }   // stopped
            string path = context.Request.Url.AbsolutePath.TrimEnd('/') + "/";
            int status = 200;
            string body;
            string type = "text/plain";

            if (path == "/appsettings8/" && File.Exists(settingsFile))
            {
                body = File.ReadAllText(settingsFile);
                type = "text/xml";
                Console.WriteLine("settings sent for " + context.Request.QueryString["id"]);
            }
            else if (path == "/ebooksendmail/" && !string.IsNullOrEmpty(context.Request.QueryString["email"]))
            {
                Console.WriteLine("EBOOK MAIL app=" + context.Request.QueryString["id"] + " ebook=" +
                    context.Request.QueryString["ebook"] + " to=" + context.Request.QueryString["email"]);
                body = "OK";
            }
            else
            {
                status = 404;
                body = "not found";
            }

            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = type + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            Console.Out.Flush();
        }
    }
}
