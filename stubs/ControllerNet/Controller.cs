// A small working replacement of the competition's client library, ControllerNet, with only the
// calls that the program makes. It holds the conversation with the game server: one text line a
// call, the call's name and its arguments separated by tabs, and one answer line back, "OK" with
// an optional value or "ERROR" with the reason.
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;

namespace ControllerNet
{
public class Controller : IDisposable
{
  private TcpClient m_client;
  private StreamReader m_reader;
  private StreamWriter m_writer;

  public void Connect(string hostName, int port)
  {
    m_client = new TcpClient(hostName, port);
    m_reader = new StreamReader(m_client.GetStream());
    m_writer = new StreamWriter(m_client.GetStream());
    m_writer.NewLine = "\n";
    m_writer.AutoFlush = true;
  }

  public void CreateRobot() { Call("CreateRobot"); }
  public void SetName(string name) { Call("SetName", name); }
  public void SetOwner(string owner) { Call("SetOwner", owner); }
  public void SetColour(int red, int green, int blue) { Call("SetColour", red, green, blue); }
  public void PurchaseEngine(string engine) { Call("PurchaseEngine", engine); }
  public void PurchaseSensor(string sensor) { Call("PurchaseSensor", sensor); }
  public void PurchaseBattery(string battery) { Call("PurchaseBattery", battery); }
  public void PurchaseTurret(string turret) { Call("PurchaseTurret", turret); }
  public void PurchaseWeapon(string weapon) { Call("PurchaseWeapon", weapon); }
  public void PurchaseSolarPanel(string solarPanel) { Call("PurchaseSolarPanel", solarPanel); }
  public void EnterSimulation() { Call("EnterSimulation"); }
  public void FireWeapon() { Call("FireWeapon"); }
  public void SetThrottle(double throttle) { Call("SetThrottle", throttle); }
  public void SetDesiredOrientation(double orientation) { Call("SetDesiredOrientation", orientation); }

  public double GetOrientation()
  {
    return Double.Parse(Call("GetOrientation"), CultureInfo.InvariantCulture);
  }

  public void Dispose()
  {
    if (m_client != null)
      m_client.Close();
  }

  /// <summary>
  /// Sends one call and returns the value of the server's answer; a refusal or a closed
  /// connection throws with the reason as its message.
  /// </summary>
  private string Call(string name, params object[] arguments)
  {
    string line = name;
    foreach (object argument in arguments)
      line += "\t" + Convert.ToString(argument, CultureInfo.InvariantCulture);
    m_writer.WriteLine(line);

    string answer = m_reader.ReadLine();
    if (answer == null)
      throw new IOException("The game server closed the connection.");
    string[] words = answer.Split(new char[] {'\t'}, 2);
    if (words[0] != "OK")
      throw new InvalidOperationException(words.Length > 1 ? words[1] : answer);
    return words.Length > 1 ? words[1] : "";
  }
}
}
