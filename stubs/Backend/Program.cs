// Stand-in for the game's backend server: serves on the URL after --urls, http://127.0.0.1:5080 by default.
using System;
using Backend;

int at = Array.IndexOf(args, "--urls");
string url = at >= 0 && at + 1 < args.Length ? args[at + 1] : "http://127.0.0.1:5080";
BackendServer.Create(url, new Store()).Run();
