/*
 * Tests drive the program's windows against GameServer.exe, started as a child process on a free
 * loopback port, and check the outcome through the lines that server prints. Server gathers those
 * lines from another thread, and WaitFor pumps Windows messages until a new line holds the text it
 * is given. CloseWindowsOpenedDuring closes any window, such as a dialog, that opens during a
 * click, so the click can return. Tests run one at a time, since they share Application.OpenForms
 * and the message loop on one thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InteractiveRobot.Tests
{
/// <summary>
/// The program's two windows, driven as a person would, against the stand-in game server.
/// </summary>
public class RobotTests
{
  [Fact]
  public void StartShowsTheMainWindowWithItsFourFields()
  {
    using (MainForm main = new MainForm())
    {
      main.Show();
      Assert.Equal(new[] {"localhost", "9386", "Interactive Robot", "Alex Sample"},
        new[] {"m_textBoxServer", "m_textBoxPort", "m_textBoxName", "m_textBoxOwner"}.Select(name => Find(main, name).Text));
    }
  }

  [Fact]
  public void StartJoinsTheServerAndOpensTheControlWindow()
  {
    using (Server server = new Server())
    using (MainForm main = new MainForm())
    {
      main.Show();
      Find(main, "m_textBoxPort").Text = server.Port.ToString();
      Find(main, "m_textBoxName").Text = "Test Robot";
      Find(main, "m_textBoxOwner").Text = "Test Owner";
      // The timer inside CloseWindowsOpenedDuring closes the control window that the click opens,
      // so exactly one new window is expected.
      List<Form> opened = CloseWindowsOpenedDuring(() => ((Button)Find(main, "m_buttonStart")).PerformClick());
      Assert.IsType<ControlForm>(Assert.Single(opened));
      // The server prints this on EnterSimulation, so the text pins the name, owner, colour and
      // every part bought, in order of purchase.
      server.WaitFor("entered: name Test Robot, owner Test Owner, colour 255,128,0, parts Engine.4.90 " +
        "Sensor.10.60.40 Battery.50 Turret.0.0 Weapon.2.4.2.3 SolarPanel.1");
    }
  }

  [Fact]
  public void UpAndDownSetTheThrottle()
  {
    using (Server server = new Server())
    using (KeyedControlForm form = new KeyedControlForm(server.Port))
    {
      form.OnKeyDown(Keys.Up);
      // The trailing space stops at the " -> " the server prints, so "SetThrottle 100 " cannot
      // match a value such as 1000.
      server.WaitFor("SetThrottle 100 ");
      form.OnKeyDown(Keys.Down);
      // With Up still held, pressing Down is expected to give 0, and releasing Up afterwards to
      // give -100.
      server.WaitFor("SetThrottle 0 ");
      form.OnKeyUp(Keys.Up);
      server.WaitFor("SetThrottle -100 ");
    }
  }

  [Fact]
  public void LeftAndRightAimAQuarterTurnFromTheHeading()
  {
    using (Server server = new Server())
    using (KeyedControlForm form = new KeyedControlForm(server.Port))
    {
      form.OnKeyDown(Keys.Left);
      server.WaitFor("SetDesiredOrientation -1.5707963");
      server.WaitFor("SetDesiredOrientation -3.1415926");
      form.OnKeyUp(Keys.Left);
      form.OnKeyDown(Keys.Right);
      server.WaitFor("SetDesiredOrientation 1.5707963");
    }
  }

  [Fact]
  public void SpaceFiresTheWeapon()
  {
    using (Server server = new Server())
    using (KeyedControlForm form = new KeyedControlForm(server.Port))
    {
      form.OnKeyDown(Keys.Space);
      server.WaitFor("FireWeapon");
    }
  }

  [Fact]
  public void EscapeClosesTheControlWindowAndLeaves()
  {
    using (Server server = new Server())
    using (KeyedControlForm form = new KeyedControlForm(server.Port))
    {
      form.OnKeyDown(Keys.Escape);
      // The server prints "left" only after the client has closed its connection.
      server.WaitFor("left");
      Assert.True(form.IsDisposed);
    }
  }

  [Fact]
  public void APortThatIsNoNumberShowsAnErrorAndNoControlWindow()
  {
    using (MainForm main = new MainForm())
    {
      main.Show();
      Find(main, "m_textBoxPort").Text = "abc";
      List<Form> opened = CloseWindowsOpenedDuring(() => ((Button)Find(main, "m_buttonStart")).PerformClick());
      Assert.Equal("Error", Assert.Single(opened).Text);
    }
  }

  [Fact]
  public void JoiningAPortWhereNothingListensThrows()
  {
    // FreePort has just released the port, so nothing listens there and connecting fails.
    Assert.ThrowsAny<SocketException>(() => new ControlForm("localhost", Server.FreePort(), "Test Robot", "Test Owner"));
  }

  [Fact]
  public void LosingTheServerWhileDrivingShowsAnErrorAndClosesTheWindow()
  {
    // The server is kept out of the using block, because the test kills it while the window is
    // still open.
    Server server = new Server();
    using (KeyedControlForm form = new KeyedControlForm(server.Port))
    {
      server.Dispose();
      // Pumping lets the window's timers run and notice the lost connection, and the error dialog
      // it shows is closed and recorded.
      List<Form> opened = CloseWindowsOpenedDuring(() => Pump(() => form.IsDisposed));
      Assert.Equal("Error", Assert.Single(opened).Text);
    }
  }

  [Fact]
  public void TheCloseButtonClosesTheMainWindow()
  {
    using (MainForm main = new MainForm())
    {
      main.Show();
      ((Button)Find(main, "m_buttonClose")).PerformClick();
      Assert.True(main.IsDisposed);
    }
  }

  private static Control Find(Form form, string name)
  {
    // Single throws when no control or more than one control has the name.
    return form.Controls.Find(name, true).Single();
  }

  /// <summary>
  /// Runs the action, closing each window that opens meanwhile, and returns those windows.
  /// </summary>
  private static List<Form> CloseWindowsOpenedDuring(Action action)
  {
    // Windows that are already open, such as the main window, are left alone.
    List<Form> before = Application.OpenForms.Cast<Form>().ToList();
    List<Form> opened = new List<Form>();
    using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
    {
      timer.Interval = 20;
      timer.Tick += delegate
      {
        // The list is copied before any Close, because closing changes OpenForms, and
        // Except(opened) keeps a window that is still closing from being recorded twice.
        foreach (Form form in Application.OpenForms.Cast<Form>().Except(before).Except(opened).ToList())
        {
          opened.Add(form);
          form.Close();
        }
      };
      timer.Start();
      // A modal dialog runs its own message loop, in which this timer still ticks and closes the
      // dialog.
      action();
    }
    return opened;
  }

  /// <summary>
  /// Pumps messages, so that timers tick, until done holds; fails after ten seconds.
  /// </summary>
  private static void Pump(Func<bool> done)
  {
    Stopwatch watch = Stopwatch.StartNew();
    while (!done())
    {
      Assert.True(watch.Elapsed.TotalSeconds < 10, "Timed out");
      Application.DoEvents();
      Thread.Sleep(10);
    }
  }

  /// <summary>
  /// The control window, shown, with key presses raised as Windows Forms raises them.
  /// </summary>
  private class KeyedControlForm : ControlForm
  {
    /// <summary>
    /// The window is shown here because the constructor is expected to join the server first.
    /// </summary>
    public KeyedControlForm(int port) : base("localhost", port, "Test Robot", "Test Owner")
    {
      Show();
    }
    /// <summary>
    /// These forward to the protected handlers of ControlForm, so a test can press keys without
    /// real input.
    /// </summary>
    public void OnKeyDown(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
    public void OnKeyUp(Keys key) { OnKeyUp(new KeyEventArgs(key)); }
  }

  /// <summary>
  /// The stand-in game server on a free loopback port, and the lines it prints.
  /// </summary>
  private class Server : IDisposable
  {
    /// <summary>
    /// The port is chosen before the process starts and is handed to it as its argument.
    /// </summary>
    public readonly int Port = FreePort();
    private readonly Process m_process;
    private readonly List<string> m_lines = new List<string>();
    private int m_next;

    public Server()
    {
      m_process = Process.Start(new ProcessStartInfo(
        Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer.exe"), Port.ToString())
        { UseShellExecute = false, RedirectStandardOutput = true });
      // Output arrives on another thread, hence the lock; a null Data marks the end of the stream.
      m_process.OutputDataReceived += (sender, e) => { lock (m_lines) if (e.Data != null) m_lines.Add(e.Data); };
      m_process.BeginOutputReadLine();
      // Returning only after "Listening" means the listener is open before any test connects.
      WaitFor("Listening");
    }

    public static int FreePort()
    {
      // Port 0 lets the system pick an unused port.
      TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      return port;
    }

    /// <summary>
    /// Pumps messages until the server prints a line with the text, after the last line found.
    /// </summary>
    public void WaitFor(string text)
    {
      Pump(() =>
      {
        lock (m_lines)
          while (m_next < m_lines.Count)
            if (m_lines[m_next++].Contains(text))
              return true;
        return false;
      });
    }

    public void Dispose()
    {
      // Killing the process drops every connection it holds, which the lost-server test relies on.
      if (!m_process.HasExited)
        m_process.Kill();
    }
  }
}
}
