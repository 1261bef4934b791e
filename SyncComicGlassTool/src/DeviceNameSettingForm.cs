/*
 * Lists every device name stored in the sync INI and lets the user rename one. On load it scans
 * the SYNC keys for the device-name prefix, showing each ID with its name, and selects the first
 * row so the text box fills. The set button writes the trimmed text back for the selected ID and
 * changes the row only after the write succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SyncComicGlass.Util;
using SyncComicGlass.Log;

namespace SyncComicGlassTool
{
	/// <summary>
	/// デバイス名設定画面。SYNCセクションのDEVICE_NAME_(デバイスID)キーを一覧し、名称を変更する。
	/// </summary>
	public class DeviceNameSettingForm : System.Windows.Forms.Form
	{
		private const string DEVICE_NAME_KEY = "DEVICE_NAME_";

		private System.Windows.Forms.ListView lvDevice;
		private System.Windows.Forms.ColumnHeader columnDeviceID;
		private System.Windows.Forms.ColumnHeader columnDeviceName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtDeviceName;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnSetting;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;


		public DeviceNameSettingForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}


		private void DeviceNameSetting_Load(object sender, System.EventArgs e)
		{
			// 同期処理が登録したデバイスIDとデバイス名を一覧に表示
			foreach(string key in IniFileUtil.readIniSyncComicGlassKeys())
			{
				if(key.StartsWith(DEVICE_NAME_KEY))
				{
					// The ID is whatever follows the prefix, e.g. "DEVICE_NAME_dev1" gives "dev1",
					// which is then used to read the name back.
					string deviceID = key.Substring(DEVICE_NAME_KEY.Length);
					this.lvDevice.Items.Add(new ListViewItem(new string[] { deviceID, IniFileUtil.readIniSyncComicGlassDeviceName(deviceID) }));
				}
			}

			if(this.lvDevice.Items.Count > 0)
			{
				// Selecting here raises SelectedIndexChanged, which copies the name into the text
				// box.
				this.lvDevice.Items[0].Selected = true;
			}
		}

		private void lvDevice_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The event also fires when a selection is cleared, and then there is no selected item
			// to read.
			if(this.lvDevice.SelectedItems.Count > 0)
			{
				this.txtDeviceName.Text = this.lvDevice.SelectedItems[0].SubItems[1].Text;
			}
		}

		private void btnSetting_Click(object sender, System.EventArgs e)
		{
			if(this.lvDevice.SelectedItems.Count == 0)
			{
				MessageBox.Show("デバイスを選択してください。", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			// Trimming means a name made only of spaces is rejected as empty.
			string deviceName = this.txtDeviceName.Text.Trim();
			if(deviceName.Equals(""))
			{
				MessageBox.Show("デバイス名を入力してください。", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				this.txtDeviceName.Focus();
				return;
			}

			try
			{
				ListViewItem item = this.lvDevice.SelectedItems[0];
				// item.Text is the first column, the device ID; the list cell changes only if this
				// write does not throw.
				IniFileUtil.writeIniSyncComicGlassDeviceName(item.Text, deviceName);
				item.SubItems[1].Text = deviceName;

				MessageBox.Show("設定しました。",
					"",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);
			}
			catch(Exception exp)
			{
				// A failed write is logged and the user is asked to retry; the list keeps the old
				// name.
				Logger.output("iniファイルの書き込みに失敗しました。", exp);
				MessageBox.Show("iniファイルの書き込みに失敗しました。" + Environment.NewLine +
					"別プロセスがiniファイルにアクセスしていたと思われます。" + Environment.NewLine +
					"もう一度、「設定」を押してください。",
					"ERROR",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		public void setLocation(Point location)
		{
			// Offsets 20 pixels right and down from the given point; StartPosition is Manual, so
			// this Location is used when shown.
			Point p = new Point(location.X + 20, location.Y + 20);
			this.Location = p;
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.lvDevice = new System.Windows.Forms.ListView();
			this.columnDeviceID = new System.Windows.Forms.ColumnHeader();
			this.columnDeviceName = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.txtDeviceName = new System.Windows.Forms.TextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSetting = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvDevice
			// 
			this.lvDevice.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnDeviceID,
			this.columnDeviceName});
			this.lvDevice.FullRowSelect = true;
			this.lvDevice.HideSelection = false;
			this.lvDevice.Location = new System.Drawing.Point(12, 12);
			this.lvDevice.MultiSelect = false;
			this.lvDevice.Name = "lvDevice";
			this.lvDevice.Size = new System.Drawing.Size(333, 150);
			this.lvDevice.TabIndex = 0;
			this.lvDevice.UseCompatibleStateImageBehavior = false;
			this.lvDevice.View = System.Windows.Forms.View.Details;
			this.lvDevice.SelectedIndexChanged += new System.EventHandler(this.lvDevice_SelectedIndexChanged);
			// 
			// columnDeviceID
			// 
			this.columnDeviceID.Text = "デバイスID";
			this.columnDeviceID.Width = 160;
			// 
			// columnDeviceName
			// 
			this.columnDeviceName.Text = "デバイス名";
			this.columnDeviceName.Width = 160;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 175);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(62, 12);
			this.label1.TabIndex = 1;
			this.label1.Text = "デバイス名";
			// 
			// txtDeviceName
			// 
			this.txtDeviceName.Location = new System.Drawing.Point(80, 172);
			this.txtDeviceName.Name = "txtDeviceName";
			this.txtDeviceName.Size = new System.Drawing.Size(265, 19);
			this.txtDeviceName.TabIndex = 2;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(249, 201);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 30);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "閉じる";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnSetting
			// 
			this.btnSetting.Location = new System.Drawing.Point(147, 201);
			this.btnSetting.Name = "btnSetting";
			this.btnSetting.Size = new System.Drawing.Size(96, 30);
			this.btnSetting.TabIndex = 3;
			this.btnSetting.Text = "設定";
			this.btnSetting.UseVisualStyleBackColor = true;
			this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
			// 
			// DeviceNameSettingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(357, 243);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSetting);
			this.Controls.Add(this.txtDeviceName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lvDevice);
			this.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DeviceNameSettingForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "デバイス名設定";
			this.Load += new System.EventHandler(this.DeviceNameSetting_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
