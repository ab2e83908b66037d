/*
 * A dialog for editing the number of one free phone entry. The constructor keeps the caller's
 * FreePhone object and copies its PhoneNo into the text box. On OK, the form checks the box,
 * writes the text back into that same object, and asks PhoneRateConfigManager whether an entry
 * with its ID already exists. That answer decides between create and modify. Cancel closes the
 * form without writing anything back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PMS.Client;
using PMS.Client.Model;
using PMS.Client.Manager;

namespace PMS.Client
{
	/// <summary>
	/// Summary description for FreeCalledPhoneInfoForm.
	/// </summary>
	public class FreeCalledPhoneInfoForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox phoneNoTxt;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.Button cancelBtn;
		private PMS.Client.Model.FreePhone phone;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FreeCalledPhoneInfoForm(PMS.Client.Model.FreePhone phone)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The phone must be assigned before LoadData runs, because LoadData reads
			// phone.PhoneNo from it.
			this.phone = phone;
			LoadData();
		}

		public void LoadData()
		{
			this.phoneNoTxt.Text = phone.PhoneNo;
		}

		public bool ValidateData()
		{
			// Only an empty box is rejected, so a number made only of spaces still passes.
			if(this.phoneNoTxt.Text.Length == 0) 
			{
				MessageBox.Show("电话号码不能为空.", "信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
				this.phoneNoTxt.Focus();
				return false;
			}
			return true;
		}

		public void StoreData()
		{
			// This changes the caller's object in place, so the caller sees the new number even
			// before it is saved.
			phone.PhoneNo = this.phoneNoTxt.Text;
		}

		private void okBtn_Click(object sender, System.EventArgs e)
		{
			if(ValidateData()) 
			{
				StoreData();
				// A lookup by ID picks the branch: no stored entry leads to CreateFreePhone, and
				// an existing one leads to ModifyFreePhone.
				FreePhone oldPhone = PhoneRateConfigManager.GetFreePhone(phone.ID);
				if(oldPhone == null) 
				{
					PhoneRateConfigManager.CreateFreePhone(phone);
					MessageBox.Show("新建成功.", "信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
				} 
				else 
				{
					PhoneRateConfigManager.ModifyFreePhone(phone);
					MessageBox.Show("编辑成功.", "信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				this.Close();
			}
		}

		private void cancelBtn_Click(object sender, System.EventArgs e)
		{
			// StoreData is never called on this path, so the phone object keeps its original
			// number.
			this.Close();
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.phoneNoTxt = new System.Windows.Forms.TextBox();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.okBtn = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.phoneNoTxt);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(216, 67);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(17, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(53, 12);
			this.label1.TabIndex = 1;
			this.label1.Text = "电话号码";
			// 
			// phoneNoTxt
			// 
			this.phoneNoTxt.Location = new System.Drawing.Point(76, 20);
			this.phoneNoTxt.Name = "phoneNoTxt";
			this.phoneNoTxt.Size = new System.Drawing.Size(100, 21);
			this.phoneNoTxt.TabIndex = 0;
			// 
			// cancelBtn
			// 
			this.cancelBtn.Location = new System.Drawing.Point(153, 85);
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Size = new System.Drawing.Size(75, 23);
			this.cancelBtn.TabIndex = 2;
			this.cancelBtn.Text = "取  消";
			this.cancelBtn.UseVisualStyleBackColor = true;
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			// 
			// okBtn
			// 
			this.okBtn.Location = new System.Drawing.Point(72, 85);
			this.okBtn.Name = "okBtn";
			this.okBtn.Size = new System.Drawing.Size(75, 23);
			this.okBtn.TabIndex = 3;
			this.okBtn.Text = "确  定";
			this.okBtn.UseVisualStyleBackColor = true;
			this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
			// 
			// FreeCalledPhoneInfoForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(247, 125);
			this.Controls.Add(this.okBtn);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FreePhoneInfoForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "免费电话号码";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
