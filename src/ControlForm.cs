using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace InteractiveRobot
{
/// <summary>
/// Form that allows the use to control the robot's speed and direction through
/// key presses.
/// </summary>
public class ControlForm : System.Windows.Forms.Form
{

  private ControllerNet.Controller m_controller;
  private bool m_keyUpDown;
  private bool m_keyDownDown;
  private bool m_keyLeftDown;
  private bool m_keyRightDown;
  private System.Windows.Forms.Timer m_timer;
  private System.Windows.Forms.Label m_labelInstructionsUpKey;
  private System.Windows.Forms.Label m_labelInstructionsUpMeaning;
  private System.Windows.Forms.Label m_labelInstructionsDownMeaning;
  private System.Windows.Forms.Label m_labelInstructionsDownKey;
  private System.Windows.Forms.Label m_labelInstructionsLeftKey;
  private System.Windows.Forms.Label m_labelInstructionsLeftMeaning;
  private System.Windows.Forms.Label m_labelInstructionsRightKey;
  private System.Windows.Forms.Label m_labelInstructionsRightMeaning;
  private System.Windows.Forms.Label m_labelInstructionsSpaceKey;
  private System.Windows.Forms.Label m_labelInstructionsSpaceMeaning;
  private System.Windows.Forms.Label m_labelInstructionsEscapeKey;
  private System.Windows.Forms.Label m_labelInstructionsEscapeMeaning;
  /// <summary>
  /// Required designer variable.
  /// </summary>
  private System.ComponentModel.IContainer components;


  /// <summary>
  /// Joins the server and enters the match before the window is shown. Any failed step releases the
  /// controller and throws out to the caller, and the timer stays off.
  /// </summary>
  public ControlForm(string hostName, int port, string name, string owner)
  {
    //
    // Required for Windows Form Designer support
    //
    m_keyUpDown = false;
    m_keyDownDown = false;
    m_keyLeftDown = false;
    m_keyRightDown = false;
    InitializeComponent();

    //
    // Two tasks are required to make the robot active in the competition's
    // environment. First a network connection to the game server needs to be
    // established, and second, when that connection is established, the
    // robot needs to be instantiated in the competition itself.

    m_controller = new ControllerNet.Controller();
    try
    {
      m_controller.Connect(hostName,port);
      m_controller.CreateRobot();

      m_controller.SetName(name);
      m_controller.SetOwner(owner);

      //
      // Use the SetColour function to set the primary colour of the robot's main
      // body (glyph), visible to other robots as it becomes within sensor range.
      //

      m_controller.SetColour(255,128,0);

      //
      // Purchase robot components. Robots many not use zero-class engines, and
      // must ensure their robot power budget is a +ve value. When a robot's power
      // budget drops to less than zero at, it will inherit the engine power 
      // associated with a zero-class engine, which may or may not be sufficient
      // to enable the robot to easily move around the battle area.
      // 
      // We recommend that robots only purchase components that have a well-defined
      // use within their programs. Purchasing extra components using robot credits
      // may allow other robots to gain an advantage over your robot during the
      // battle.
      // 
    
      m_controller.PurchaseEngine("Engine.4.90");
      m_controller.PurchaseSensor("Sensor.10.60.40");
      m_controller.PurchaseBattery("Battery.50");
      m_controller.PurchaseTurret("Turret.0.0");
      m_controller.PurchaseWeapon("Weapon.2.4.2.3");

      m_controller.PurchaseSolarPanel("SolarPanel.1");

      //
      // When EnterSimulation() returns, the robot is part of the competition and
      // should begin to interact immediately.
      //

      m_controller.EnterSimulation();
    }
    catch
    {
      // The window never opened, so ControlForm_Closed won't release the controller.
      m_controller.Dispose();
      throw;
    }

    // Started last, so throttle and heading are only sent once the robot is in the simulation.
    m_timer.Enabled = true;

  }

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose( bool disposing )
  {
    if( disposing )
    {
      // The container owns m_timer, so disposing it also stops the ticks. The controller is
      // released in ControlForm_Closed instead.
      if (components != null) 
      {
        components.Dispose();
      }
    }
    base.Dispose( disposing );
  }

  #region Windows Form Designer generated code
  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
    this.components = new System.ComponentModel.Container();
    this.m_timer = new System.Windows.Forms.Timer(components);
    this.m_labelInstructionsUpKey = new System.Windows.Forms.Label();
    this.m_labelInstructionsUpMeaning = new System.Windows.Forms.Label();
    this.m_labelInstructionsDownMeaning = new System.Windows.Forms.Label();
    this.m_labelInstructionsDownKey = new System.Windows.Forms.Label();
    this.m_labelInstructionsLeftKey = new System.Windows.Forms.Label();
    this.m_labelInstructionsLeftMeaning = new System.Windows.Forms.Label();
    this.m_labelInstructionsRightKey = new System.Windows.Forms.Label();
    this.m_labelInstructionsRightMeaning = new System.Windows.Forms.Label();
    this.m_labelInstructionsSpaceKey = new System.Windows.Forms.Label();
    this.m_labelInstructionsSpaceMeaning = new System.Windows.Forms.Label();
    this.m_labelInstructionsEscapeKey = new System.Windows.Forms.Label();
    this.m_labelInstructionsEscapeMeaning = new System.Windows.Forms.Label();
    this.SuspendLayout();
    // 
    // m_timer
    // 
    this.m_timer.Tick += new System.EventHandler(this.m_timer_Tick);
    // 
    // m_labelInstructionsUpKey
    // 
    this.m_labelInstructionsUpKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    this.m_labelInstructionsUpKey.Location = new System.Drawing.Point(8, 8);
    this.m_labelInstructionsUpKey.Name = "m_labelInstructionsUpKey";
    this.m_labelInstructionsUpKey.Size = new System.Drawing.Size(72, 16);
    this.m_labelInstructionsUpKey.TabIndex = 0;
    this.m_labelInstructionsUpKey.Text = "Up arrow";
    // 
    // m_labelInstructionsUpMeaning
    // 
    this.m_labelInstructionsUpMeaning.Location = new System.Drawing.Point(96, 8);
    this.m_labelInstructionsUpMeaning.Name = "m_labelInstructionsUpMeaning";
    this.m_labelInstructionsUpMeaning.Size = new System.Drawing.Size(96, 16);
    this.m_labelInstructionsUpMeaning.TabIndex = 0;
    this.m_labelInstructionsUpMeaning.Text = "Move forwards";
    // 
    // m_labelInstructionsDownMeaning
    // 
    this.m_labelInstructionsDownMeaning.Location = new System.Drawing.Point(96, 24);
    this.m_labelInstructionsDownMeaning.Name = "m_labelInstructionsDownMeaning";
    this.m_labelInstructionsDownMeaning.Size = new System.Drawing.Size(96, 16);
    this.m_labelInstructionsDownMeaning.TabIndex = 0;
    this.m_labelInstructionsDownMeaning.Text = "Move backwards";
    // 
    // m_labelInstructionsDownKey
    // 
    this.m_labelInstructionsDownKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    this.m_labelInstructionsDownKey.Location = new System.Drawing.Point(8, 24);
    this.m_labelInstructionsDownKey.Name = "m_labelInstructionsDownKey";
    this.m_labelInstructionsDownKey.Size = new System.Drawing.Size(72, 16);
    this.m_labelInstructionsDownKey.TabIndex = 0;
    this.m_labelInstructionsDownKey.Text = "Down arrow";
    // 
    // m_labelInstructionsLeftKey
    // 
    this.m_labelInstructionsLeftKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    this.m_labelInstructionsLeftKey.Location = new System.Drawing.Point(8, 40);
    this.m_labelInstructionsLeftKey.Name = "m_labelInstructionsLeftKey";
    this.m_labelInstructionsLeftKey.Size = new System.Drawing.Size(72, 16);
    this.m_labelInstructionsLeftKey.TabIndex = 0;
    this.m_labelInstructionsLeftKey.Text = "Left arrow";
    // 
    // m_labelInstructionsLeftMeaning
    // 
    this.m_labelInstructionsLeftMeaning.Location = new System.Drawing.Point(96, 40);
    this.m_labelInstructionsLeftMeaning.Name = "m_labelInstructionsLeftMeaning";
    this.m_labelInstructionsLeftMeaning.Size = new System.Drawing.Size(96, 16);
    this.m_labelInstructionsLeftMeaning.TabIndex = 0;
    this.m_labelInstructionsLeftMeaning.Text = "Turn left";
    // 
    // m_labelInstructionsRightKey
    // 
    this.m_labelInstructionsRightKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    this.m_labelInstructionsRightKey.Location = new System.Drawing.Point(8, 56);
    this.m_labelInstructionsRightKey.Name = "m_labelInstructionsRightKey";
    this.m_labelInstructionsRightKey.Size = new System.Drawing.Size(72, 16);
    this.m_labelInstructionsRightKey.TabIndex = 0;
    this.m_labelInstructionsRightKey.Text = "Right arrow";
    // 
    // m_labelInstructionsRightMeaning
    // 
    this.m_labelInstructionsRightMeaning.Location = new System.Drawing.Point(96, 56);
    this.m_labelInstructionsRightMeaning.Name = "m_labelInstructionsRightMeaning";
    this.m_labelInstructionsRightMeaning.Size = new System.Drawing.Size(96, 16);
    this.m_labelInstructionsRightMeaning.TabIndex = 0;
    this.m_labelInstructionsRightMeaning.Text = "Turn right";
    // 
    // m_labelInstructionsSpaceKey
    // 
    this.m_labelInstructionsSpaceKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    this.m_labelInstructionsSpaceKey.Location = new System.Drawing.Point(8, 72);
    this.m_labelInstructionsSpaceKey.Name = "m_labelInstructionsSpaceKey";
    this.m_labelInstructionsSpaceKey.Size = new System.Drawing.Size(72, 16);
    this.m_labelInstructionsSpaceKey.TabIndex = 0;
    this.m_labelInstructionsSpaceKey.Text = "Space";
    // 
    // m_labelInstructionsSpaceMeaning
    // 
    this.m_labelInstructionsSpaceMeaning.Location = new System.Drawing.Point(96, 72);
    this.m_labelInstructionsSpaceMeaning.Name = "m_labelInstructionsSpaceMeaning";
    this.m_labelInstructionsSpaceMeaning.Size = new System.Drawing.Size(96, 16);
    this.m_labelInstructionsSpaceMeaning.TabIndex = 0;
    this.m_labelInstructionsSpaceMeaning.Text = "Fire weapon";
    // 
    // m_labelInstructionsEscapeKey
    // 
    this.m_labelInstructionsEscapeKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    this.m_labelInstructionsEscapeKey.Location = new System.Drawing.Point(8, 88);
    this.m_labelInstructionsEscapeKey.Name = "m_labelInstructionsEscapeKey";
    this.m_labelInstructionsEscapeKey.Size = new System.Drawing.Size(72, 16);
    this.m_labelInstructionsEscapeKey.TabIndex = 0;
    this.m_labelInstructionsEscapeKey.Text = "Escape";
    // 
    // m_labelInstructionsEscapeMeaning
    // 
    this.m_labelInstructionsEscapeMeaning.Location = new System.Drawing.Point(96, 88);
    this.m_labelInstructionsEscapeMeaning.Name = "m_labelInstructionsEscapeMeaning";
    this.m_labelInstructionsEscapeMeaning.Size = new System.Drawing.Size(96, 16);
    this.m_labelInstructionsEscapeMeaning.TabIndex = 0;
    this.m_labelInstructionsEscapeMeaning.Text = "Exit";
    // 
    // ControlForm
    // 
    this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
    this.ClientSize = new System.Drawing.Size(208, 110);
    this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                this.m_labelInstructionsUpKey,
                                                                this.m_labelInstructionsUpMeaning,
                                                                this.m_labelInstructionsDownMeaning,
                                                                this.m_labelInstructionsDownKey,
                                                                this.m_labelInstructionsLeftKey,
                                                                this.m_labelInstructionsLeftMeaning,
                                                                this.m_labelInstructionsRightKey,
                                                                this.m_labelInstructionsRightMeaning,
                                                                this.m_labelInstructionsSpaceKey,
                                                                this.m_labelInstructionsSpaceMeaning,
                                                                this.m_labelInstructionsEscapeKey,
                                                                this.m_labelInstructionsEscapeMeaning});
    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
    this.Name = "ControlForm";
    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
    this.Text = "Interactive Robot";
    this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ControlForm_KeyDown);
    this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ControlForm_KeyUp);
    this.Closed += new System.EventHandler(this.ControlForm_Closed);
    this.ResumeLayout(false);

  }
  #endregion

  private void ControlForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
  {
    try 
    {
      switch (e.KeyCode) 
      {
        //
        // Move forwards, backwards, turn left and turn right
        //

        case Keys.Up:
          // Arrow keys only set flags, and the timer turns them into commands. Keyboard
          // auto-repeat just sets the same flag again.
          m_keyUpDown = true;
          break;
        case Keys.Down:
          m_keyDownDown = true;
          break;
        case Keys.Left:
          m_keyLeftDown = true;
          break;
        case Keys.Right:
          m_keyRightDown = true;
          break;

        //
        // Fire weapon
        //
        case Keys.Space:
          // Fires once per KeyDown, including each auto-repeat while space is held.
          m_controller.FireWeapon();
          break;

        //
        // Exit application
        //
        case Keys.Escape:
          this.Close();
          break;
      }
    }
    catch (Exception exception)
    {
      // Stop the timer first. The message box keeps pumping messages, and further ticks could fail
      // and stack up more error boxes.
      m_timer.Enabled = false;
      MessageBox.Show(exception.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
      this.Close();
    }

  }

  /// <summary>
  /// Only flags change here and the controller is not called, so no try block is needed.
  /// </summary>
  private void ControlForm_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
  {
    //
    // Stop the corresponding motion when a key has been released.
    //
    switch (e.KeyCode) 
    {
      case Keys.Up:
        m_keyUpDown = false;
        break;
      case Keys.Down:
        m_keyDownDown = false;
        break;
      case Keys.Left:
        m_keyLeftDown = false;
        break;
      case Keys.Right:
        m_keyRightDown = false;
        break;
    }
  }

  private void m_timer_Tick(object sender, System.EventArgs e)
  {
    try 
    {
      //
      // Set our target movement speed - forwards, backwards or stopped. 
      // The robot will accelerate or decelerate towards this value.
      //
      double movementSpeed = 0;
      // Up and down together cancel out: up alone gives 100, down alone gives -100, and both give
      // 0.
      if (m_keyUpDown)
        movementSpeed += 100.0;
      if (m_keyDownDown)
        movementSpeed -= 100.0;

      m_controller.SetThrottle(movementSpeed);
      //
      // Set our target orientation.
      //
      double movementOrientation = 0;
      if (m_keyLeftDown)
        movementOrientation -= (Math.PI/2.0);
      if (m_keyRightDown)
        movementOrientation += (Math.PI/2.0);
    
      // The target is always relative to the current heading, so holding left keeps it a quarter
      // turn ahead. Example: a heading of 1.0 rad with left held sends 1.0 - 1.571 = -0.571. Both
      // keys or neither send the current heading.
      m_controller.SetDesiredOrientation(m_controller.GetOrientation()+movementOrientation);
    }
    catch (Exception exception)
    {
      m_timer.Enabled = false;
      MessageBox.Show(exception.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
      this.Close();
    }

  }

  private void ControlForm_Closed(object sender, System.EventArgs e)
  {
    // Nulling the field makes a second call do nothing instead of disposing twice.
    if (m_controller != null)
    {
      m_controller.Dispose();
      m_controller = null;
    }
  }
}

}
