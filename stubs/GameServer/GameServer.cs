// A plain stand-in for the competition's game server, so that the program can join, drive and fire
// here: GameServer.exe [port], on the loopback address, 9386 when no port is given. It keeps one
// robot a connection and answers the lines that stubs/ControllerNet sends, printing each call; it
// has no game rules, credits or physics.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
public class GameServer
{
  private string m_name;
  private string m_owner;
  private string m_colour;
  private List<string> m_parts = new List<string>();
  private bool m_entered;
  private double m_throttle;
  private double m_heading;

  static void Main(string[] args)
  {
    int port = args.Length > 0 ? Int32.Parse(args[0]) : 9386;
    TcpListener listener = new TcpListener(IPAddress.Loopback, port);
    listener.Start();
    Console.WriteLine("Listening on port " + port);
    for (int robot = 1; ; robot++)
    {
      TcpClient client = listener.AcceptTcpClient();
      int number = robot;
      new Thread(() => new GameServer().Serve(client, number)).Start();
    }
  }

  private void Serve(TcpClient client, int robot)
  {
    StreamReader reader = new StreamReader(client.GetStream());
    StreamWriter writer = new StreamWriter(client.GetStream());
    writer.NewLine = "\n";
    writer.AutoFlush = true;
    try
    {
      string line;
      while ((line = reader.ReadLine()) != null)
      {
        string[] words = line.Split('\t');
        string answer = "OK";
        switch (words[0] + "/" + (words.Length - 1))
        {
          case "CreateRobot/0": case "FireWeapon/0": break;
          case "SetName/1": m_name = words[1]; break;
          case "SetOwner/1": m_owner = words[1]; break;
          case "SetColour/3": m_colour = String.Join(",", words, 1, 3); break;
          case "PurchaseEngine/1": case "PurchaseSensor/1": case "PurchaseBattery/1":
          case "PurchaseTurret/1": case "PurchaseWeapon/1": case "PurchaseSolarPanel/1":
            m_parts.Add(words[1]);
            break;
          case "EnterSimulation/0":
            m_entered = true;
            Console.WriteLine("robot {0} entered: name {1}, owner {2}, colour {3}, parts {4}",
              robot, m_name, m_owner, m_colour, String.Join(" ", m_parts));
            break;
          case "SetThrottle/1": m_throttle = Double.Parse(words[1], CultureInfo.InvariantCulture); break;
          case "SetDesiredOrientation/1": m_heading = Double.Parse(words[1], CultureInfo.InvariantCulture); break;
          case "GetOrientation/0": answer = "OK\t" + m_heading.ToString("R", CultureInfo.InvariantCulture); break;
          default: answer = "ERROR\tUnknown call: " + line.Replace('\t', ' '); break;
        }
        Console.WriteLine("robot {0}: {1} -> {2}", robot, line.Replace('\t', ' '), answer.Replace('\t', ' '));
        writer.WriteLine(answer);
      }
    }
    catch (IOException)
    {
    }
    client.Close();
    Console.WriteLine("robot {0} left: entered {1}, throttle {2}, heading {3}",
      robot, m_entered, m_throttle, m_heading);
  }
}
}
