// Stand-in for the game's online highscore server (see README.md): the server that Engine's highscore
// workers talk to can't be had, so this console program takes its place. `mono Highscores.exe PORT`
// listens on http://127.0.0.1:PORT/, keeps the scores it is sent in memory and answers from them in the
// form that Engine.updHighscores / submitHighscores parse.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Highscores
{
    class Score
    {
        public string Game, Name, Version, Mode, Custom, Time;
        public int Points;

        // Engine counts a row only with more than five tab-separated fields, name and score first.
        public string Line => string.Join("\t", Name, Points, Time, Version, Mode, Custom);
    }

    static class Program
    {
        static readonly List<Score> scores = new List<Score>();

        static int Main(string[] args)
        {
            if (args.Length != 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: mono Highscores.exe PORT");
                return 1;
            }

            string prefix = "http://127.0.0.1:" + port + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Highscores listening on " + prefix);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        static void Serve(HttpListenerContext context)
        {
            string body;
            try
            {
                body = Answer(context.Request.QueryString);
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 400;
                body = e.Message;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static string Answer(System.Collections.Specialized.NameValueCollection q)
        {
            lock (scores)
            {
                if (q["insertscore"] != null)
                {
                    scores.Add(new Score
                    {
                        Game = q["insertscore"],
                        Name = q["name"] ?? "",
                        Points = int.Parse(q["score"]),
                        Version = q["version"] ?? "",
                        Mode = q["mode"] ?? "",
                        Custom = q["custom"] ?? "",
                        Time = q["time"] ?? "",
                    });
                    return "ok";
                }

                if (q["showscores"] != null)
                {
                    var game = Best(q["showscores"]);
                    if (q["best"] != null)
                        return string.Join("\n", game.Where(s => s.Name == q["best"]).Select(s => s.Line));

                    int limit = q["limit"] != null ? int.Parse(q["limit"]) : int.MaxValue;
                    var top = game.GroupBy(s => s.Name).Select(g => g.First()).Take(limit);
                    return string.Join("\n", top.Select(s => s.Line));
                }

                if (q["stats"] != null)
                {
                    var mine = Best(q["stats"]).Where(s => s.Name == q["name"]).ToList();
                    return string.Join("<br>", "Stats for\t" + q["name"], mine.Count,
                        mine.Count > 0 ? mine[0].Points : 0, mine.Sum(s => s.Points));
                }

                throw new ArgumentException("unknown request");
            }
        }

        // The game's scores, best first (equal scores in the order they came).
        static List<Score> Best(string game)
        {
            return scores.Where(s => s.Game == game).OrderByDescending(s => s.Points).ToList();
        }
    }
}
