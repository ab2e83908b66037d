/*
 * An options dialog with a navigation tree on the left and a content panel on the right. Selecting
 * a node matches its Name and swaps the panel's content to the matching settings control. Each
 * control is created on first selection and then kept in a field, so returning to a page shows the
 * same instance with its unsaved edits. OK saves and closes, Apply saves and stays open, and
 * Cancel closes without saving. Saving reaches only the pages that have been opened at least once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PMS.Client
{
	/// <summary>
	/// Summary description for OptionForm.
	/// </summary>
	public class OptionForm : System.Windows.Forms.Form
	{

		private System.Windows.Forms.TreeView navTree;
		private System.Windows.Forms.Panel contentPanel;
		
		/// <summary>
		/// Each of these stays null until its tree node is first selected, and after that it holds
		/// the single instance for the dialog's lifetime.
		/// </summary>
		private ComPhoneSettingControl comPhoneSettingControl;
		private PhoneSettingControl phoneSettingControl;
		private PoliceSettingControl policeSettingControl;
		private VodSettingControl vodSettingControl;
        private IpmsNotifySettingControl ipmsNotifySettingControl;

		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.Button applyBtn;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public OptionForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The null checks skip pages that were never opened, so only visited controls have
		/// SaveChange called.
		/// </summary>
		private void SaveChange() 
		{
			if (comPhoneSettingControl != null)
			{
				comPhoneSettingControl.SaveChange();
			}
			if (phoneSettingControl != null)
			{
				phoneSettingControl.SaveChange();
			}
			if (policeSettingControl != null)
			{
				policeSettingControl.SaveChange();
			}
			if (vodSettingControl != null)
			{
				vodSettingControl.SaveChange();
			}
            if (ipmsNotifySettingControl != null)
            {
                ipmsNotifySettingControl.SaveChange();
            }
		}

		/// <summary>
		/// The branches match the node Names assigned in InitializeComponent. policeOcrSettingNode
		/// has no branch, so selecting it leaves the panel showing whatever was there before.
		/// </summary>
		private void navTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (e.Node.Name == "comPhoneSettingNode")
			{
				// Controls.Clear only removes the current page from the panel without disposing
				// it. The cached control can therefore be added back later.
				contentPanel.Controls.Clear();
				if (comPhoneSettingControl == null)
				{
					comPhoneSettingControl = new ComPhoneSettingControl();
				}
				contentPanel.Controls.Add(comPhoneSettingControl);
			}
			if (e.Node.Name == "phoneSettingNode")
			{
				contentPanel.Controls.Clear();
				if (phoneSettingControl == null)
				{
					phoneSettingControl = new PhoneSettingControl();
				}
				contentPanel.Controls.Add(phoneSettingControl);
			}
			if (e.Node.Name == "policeSettingNode")
			{
				contentPanel.Controls.Clear();
				if (policeSettingControl == null) 
				{
					policeSettingControl = new PoliceSettingControl();
				}
				contentPanel.Controls.Add(policeSettingControl);
			}
			if (e.Node.Name == "vodSettingNode")
			{
				contentPanel.Controls.Clear();
				if (vodSettingControl == null) 
				{
					vodSettingControl = new VodSettingControl();
				}
				contentPanel.Controls.Add(vodSettingControl);
			}
            if (e.Node.Name == "ipmsNotifySettingNode")
            {
                contentPanel.Controls.Clear();
                if (ipmsNotifySettingControl == null)
                {
                    ipmsNotifySettingControl = new IpmsNotifySettingControl();
                }
                contentPanel.Controls.Add(ipmsNotifySettingControl);
            }
		}

		/// <summary>
		/// Saving runs before Close, so every opened page's SaveChange has finished before the
		/// dialog goes away.
		/// </summary>
		private void okBtn_Click(object sender, System.EventArgs e)
		{
			SaveChange();
			this.Close();
		}

		private void cancelBtn_Click(object sender, System.EventArgs e)
		{
			// Changes already saved with Apply stay saved; Cancel discards only edits made since
			// the last save.
			this.Close();
		}

		private void applyBtn_Click(object sender, System.EventArgs e)
		{
			// Apply can be pressed any number of times, and each press saves every page opened so
			// far again, not only the page currently shown.
			SaveChange();
		}


		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("公安接口设置");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("公安扫描接口设置");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("串口电话接口设置");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("电话接口设置");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Vod接口设置");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("房态同步接口");
            this.navTree = new System.Windows.Forms.TreeView();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.applyBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // navTree
            // 
            this.navTree.Location = new System.Drawing.Point(21, 12);
            this.navTree.Name = "navTree";
            treeNode1.Name = "policeSettingNode";
            treeNode1.Text = "公安接口设置";
            treeNode2.ForeColor = System.Drawing.Color.Silver;
            treeNode2.Name = "policeOcrSettingNode";
            treeNode2.Text = "公安扫描接口设置";
            treeNode3.Name = "comPhoneSettingNode";
            treeNode3.Text = "串口电话接口设置";
            treeNode4.Name = "phoneSettingNode";
            treeNode4.Text = "电话接口设置";
            treeNode5.Name = "vodSettingNode";
            treeNode5.Text = "Vod接口设置";
            treeNode6.Name = "ipmsNotifySettingNode";
            treeNode6.Text = "房态同步接口";
            this.navTree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5,
            treeNode6});
            this.navTree.Size = new System.Drawing.Size(139, 368);
            this.navTree.TabIndex = 0;
            this.navTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.navTree_AfterSelect);
            // 
            // contentPanel
            // 
            this.contentPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.contentPanel.Location = new System.Drawing.Point(166, 12);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(554, 368);
            this.contentPanel.TabIndex = 1;
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(454, 386);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 30);
            this.okBtn.TabIndex = 2;
            this.okBtn.Text = "确  定";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(535, 386);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 30);
            this.cancelBtn.TabIndex = 3;
            this.cancelBtn.Text = "取  消";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // applyBtn
            // 
            this.applyBtn.Location = new System.Drawing.Point(625, 386);
            this.applyBtn.Name = "applyBtn";
            this.applyBtn.Size = new System.Drawing.Size(75, 30);
            this.applyBtn.TabIndex = 4;
            this.applyBtn.Text = "应  用";
            this.applyBtn.UseVisualStyleBackColor = true;
            this.applyBtn.Click += new System.EventHandler(this.applyBtn_Click);
            // 
            // OptionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(732, 422);
            this.Controls.Add(this.applyBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.navTree);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "选项";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
