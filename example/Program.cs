using System;

Host.Start();
string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
    Console.Write(Host.Execute(line));
