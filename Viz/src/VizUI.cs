/*
 * Main window: a map control filling the form above a bottom panel that holds a server box and
 * Connect and Disconnect buttons. It creates the Viz, which reads the initialization file and
 * later calls updateMap and UTMap on this window's thread. The buttons start and stop the reader
 * and swap which of them is enabled. Closing the form also signals the reader to stop.
 */
using System;
using CancelEventHandler = System.ComponentModel.CancelEventHandler;
using Control = System.Windows.Forms.Control;

public class VizUI:System.Windows.Forms.Form
{
	private System.Windows.Forms.TextBox server;
	private System.Windows.Forms.TextBox player;
	private System.Windows.Forms.TextBox serverTextBox;
	private System.Windows.Forms.Label serverLabel;
	private System.Windows.Forms.Label playerLabel;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Button connectButton;
	private System.Windows.Forms.Button disconnectButton;
	private System.Windows.Forms.Panel ctrlPanel;
	private Viz viz;
	private System.Windows.Forms.Panel panel1;
	private UTMap theMap;
	
	//-----------------------------------------------------------
	
	public VizUI()
	{
		// Create viz
		try
		{
			// Viz only stores this window at this point, before the controls exist. Any failure
			// here, including a missing or empty map file, shows a message and exits with code 1.
			viz = new Viz(this, "viz.ini");
			InitializeComponent();
			
			// Double buffering keeps the frequent map repaints from flickering.
			SetStyle(System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.DoubleBuffer, true);
			this.UpdateStyles();
		}
		catch (System.Exception e)
		{
			System.Windows.Forms.MessageBox.Show(this, e.Message, "Error");
			System.Environment.Exit(1);
		}
		Visible = true;
	}
	
	/// <summary>
	/// Reuses the existing control and resets its items and image. The Viz reader calls it on the
	/// window's thread.
	/// </summary>
	public void  updateMap(MapInfo info)
	{
		theMap.MapInfo = info;
	}
	
	public void  setMap(UTMap aMap)
	{
		if (aMap == null)
			return ;
		SuspendLayout();
		this.Controls.Remove(theMap);
		theMap = aMap;
		theMap.Location = new System.Drawing.Point(8, 8);
		theMap.Name = "theMap";
		theMap.Size = new System.Drawing.Size(568, 464);
		theMap.TabIndex = 4;
		theMap.TabStop = false;
		this.Controls.Add(theMap);
		ResumeLayout();
		this.Refresh();
	}
	virtual public UTMap UTMap
	{
		get
		{
			return theMap;
		}
		
	}
	
	
	private void  createControlPanel()
	{
		ctrlPanel = new System.Windows.Forms.Panel();
		server = new System.Windows.Forms.TextBox();
		serverLabel = new System.Windows.Forms.Label();
		serverLabel.Text = "Server";
		connectButton = new System.Windows.Forms.Button();
		connectButton.Text = "Connect";
		disconnectButton = new System.Windows.Forms.Button();
		disconnectButton.Text = "Disconnect";
		ctrlPanel.Controls.Add(serverLabel);
		ctrlPanel.Controls.Add(server);
		ctrlPanel.Controls.Add(connectButton);
		ctrlPanel.Controls.Add(disconnectButton);
	}
	
	//-----------------------------------------------------------
	
	[STAThread]
	public static void  Main(System.String[] args)
	{
		// Windows Forms needs the single-threaded apartment that STAThread sets.
		System.Windows.Forms.Application.Run(new VizUI());
	}
	
	/// <summary>
	/// theMap is built with the parameterless constructor, so it draws only a border until an INFO
	/// message supplies a map through updateMap. It fills the form above panel1, which is docked to
	/// the bottom.
	/// </summary>
	private void  InitializeComponent()
	{
		this.connectButton = new System.Windows.Forms.Button();
		this.disconnectButton = new System.Windows.Forms.Button();
		this.serverTextBox = new System.Windows.Forms.TextBox();
		this.label1 = new System.Windows.Forms.Label();
		this.theMap = new UTMap();
		this.panel1 = new System.Windows.Forms.Panel();
		this.panel1.SuspendLayout();
		this.SuspendLayout();
		//
		// connectButton
		//
		this.connectButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.connectButton.Location = new System.Drawing.Point(238, 6);
		this.connectButton.Name = "connectButton";
		this.connectButton.Size = new System.Drawing.Size(96, 24);
		this.connectButton.TabIndex = 0;
		this.connectButton.Text = "Connect";
		this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
		//
		// disconnectButton
		//
		this.disconnectButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.disconnectButton.Enabled = false;
		this.disconnectButton.Location = new System.Drawing.Point(350, 6);
		this.disconnectButton.Name = "disconnectButton";
		this.disconnectButton.Size = new System.Drawing.Size(88, 24);
		this.disconnectButton.TabIndex = 1;
		this.disconnectButton.Text = "Disconnect";
		this.disconnectButton.Click += new System.EventHandler(this.disconnectButton_Click);
		//
		// serverTextBox
		//
		this.serverTextBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.serverTextBox.Location = new System.Drawing.Point(56, 6);
		this.serverTextBox.Name = "serverTextBox";
		this.serverTextBox.Size = new System.Drawing.Size(168, 20);
		this.serverTextBox.TabIndex = 5;
		this.serverTextBox.Text = "utserver.example";
		//
		// label1
		//
		this.label1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.label1.Location = new System.Drawing.Point(8, 6);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(48, 24);
		this.label1.TabIndex = 3;
		this.label1.Text = "Server";
		//
		// theMap
		//
		this.theMap.Dock = System.Windows.Forms.DockStyle.Fill;
		this.theMap.Location = new System.Drawing.Point(0, 0);
		this.theMap.Name = "theMap";
		this.theMap.Size = new System.Drawing.Size(448, 462);
		this.theMap.TabIndex = 4;
		this.theMap.TabStop = false;
		//
		// panel1
		//
		this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.panel1.Controls.Add(this.disconnectButton);
		this.panel1.Controls.Add(this.connectButton);
		this.panel1.Controls.Add(this.serverTextBox);
		this.panel1.Controls.Add(this.label1);
		this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.panel1.Location = new System.Drawing.Point(0, 462);
		this.panel1.Name = "panel1";
		this.panel1.Size = new System.Drawing.Size(448, 40);
		this.panel1.TabIndex = 6;
		//
		// VizUI
		//
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.ClientSize = new System.Drawing.Size(448, 502);
		this.Controls.Add(this.theMap);
		this.Controls.Add(this.panel1);
		this.MinimumSize = new System.Drawing.Size(456, 536);
		this.Name = "VizUI";
		this.Text = "Visualiser for UT Bots";
		this.Closing += new System.ComponentModel.CancelEventHandler(this.VizUI_Unload);
		this.panel1.ResumeLayout(false);
		this.ResumeLayout(false);
	}
	
	private void  connectButton_Click(System.Object sender, System.EventArgs e)
	{
		try
		{
			// The buttons switch only after connect returns. A SocketException leaves them as they
			// were and is shown in a message box, while other exceptions pass on.
			viz.connect(serverTextBox.Text);
			
			this.connectButton.Enabled = false;
			this.disconnectButton.Enabled = true;
		}
		catch (System.Net.Sockets.SocketException ex)
		{
			System.Windows.Forms.MessageBox.Show(ex.Message, "Socket Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		}
	}

	private void  disconnectButton_Click(System.Object sender, System.EventArgs e)
	{
		// Connect is enabled at once even though the old reader may still be blocked in a read; a
		// later connect closes that connection first.
		viz.disconnect();
		this.connectButton.Enabled = true;
		this.disconnectButton.Enabled = false;
	}
	
	private void  VizUI_Unload(System.Object sender, System.ComponentModel.CancelEventArgs e)
	{
		// Signals the reader to stop without waiting for it to finish.
		viz.disconnect();
	}
}
