/*
 * Shows a licence activation dialog and checks for a stored activation code. The static
 * NeedsActivation reads the code from the current user's registry and compares it with
 * Licencing.GetActivationCode(null). On load the form shows the machine's product ID from
 * Licencing.GetUniqueID(null), which the user can copy to the clipboard. When the typed code
 * matches, it is written to the registry and the form closes with DialogResult.OK; Cancel closes
 * it with DialogResult.Cancel.
 */
using Microsoft.Win32;

using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace WelriTec
{
    public class Activator : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label productCode;
        private System.Windows.Forms.Button activateButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox activationCode;
        private System.Windows.Forms.Button copyCodeButton;

        
        /// <summary>
        /// Returns true when the registry value is missing, empty or whitespace-only, or differs
        /// from the expected code. It returns false only when a stored code matches.
        /// </summary>
        public static bool NeedsActivation()
        {
            
            AppMainSettings ms = new AppMainSettings();

            string sk = GetCode();

            // Blank values are turned into null, so the single null test below covers every "no
            // code" case.
            if(string.IsNullOrEmpty(sk) || string.IsNullOrWhiteSpace(sk))
            {
                Trace.WriteLine("code empty or null");
                sk = null;
            }

            bool res = sk == null;
            if(res)
            {
                Trace.WriteLine("code is null, need act");

            }
            else
            {

                Trace.WriteLine("code present");
                res = !IsCorect(sk);
                
            }
            return res;
            
        }

        public Activator()
        {
            InitializeComponent();
        }
        
        static string REG_PATH= "HKEY_CURRENT_USER\\Software\\Valnoza S.C.\\MOWik Print 1.0";
        
		static string REG_KEY = "ACode";
        /// <summary>
        /// A code is accepted only when CompareTo against the expected code returns zero; s must
        /// not be null, because the call is made on it.
        /// </summary>
        static bool IsCorect( string s)
        {
            string fKey = Licencing.GetActivationCode(null);
            return s.CompareTo(fKey)==0;
        }
      
        /// <summary>
        /// Writes the accepted code as a string value under REG_PATH and REG_KEY; GetCode reads the
        /// same value back.
        /// </summary>
        private static void SetCode(string code)
        {
            Microsoft.Win32.Registry.SetValue(REG_PATH, REG_KEY, code, RegistryValueKind.String);
        }
    

        private static string GetCode()
        {
            // The default of null is returned when the key or value is absent, so callers get null
            // rather than an exception.
            return  (string)Microsoft.Win32.Registry.GetValue(REG_PATH, REG_KEY, null);
        }
      

        /// <summary>
        /// A blank entry only shows a message. A wrong code shows an error and leaves the dialog
        /// open; only a match is stored and closes it.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(activationCode.Text))
            {
                MessageBox.Show("Należy wpisać kod aktywujący"); 
                return;
            }
           

            if (IsCorect(activationCode.Text))
            {
                SetCode(activationCode.Text);
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                
            }
            else
                MessageBox.Show("Podany kod jest nieprawidłowy.");
		}

        private void pictureBox1_Click(object sender, EventArgs e)
        {

        }

        private void Activator_Load(object sender, EventArgs e)
        {
            labelVersion.Text = string.Format("Wersja {0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            // The product ID is computed on each load, not stored; copyCodeButton copies this
            // label's text.
            productCode.Text = Licencing.GetUniqueID(null); 
			// Enter handling is attached at load time rather than in InitializeComponent.
			activationCode.KeyPress +=new KeyPressEventHandler(CheckKeys);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void copyCodeButton_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Clipboard.SetText(productCode.Text);
        }

		void CheckKeys(object sender, KeyPressEventArgs e)
		{
			// A carriage return (the Enter key) in the code box runs the same check as clicking
			// Aktywuj.
			if (e.KeyChar == 0x0d)
				button2_Click(sender, e);

		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Activator));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.copyCodeButton = new System.Windows.Forms.Button();
            this.productCode = new System.Windows.Forms.Label();
            this.activateButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelVersion = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.activationCode = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.copyCodeButton);
            this.groupBox1.Controls.Add(this.productCode);
            this.groupBox1.Location = new System.Drawing.Point(12, 149);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(318, 92);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Twój kod produktu";
            // 
            // copyCodeButton
            // 
            this.copyCodeButton.Location = new System.Drawing.Point(193, 67);
            this.copyCodeButton.Name = "copyCodeButton";
            this.copyCodeButton.Size = new System.Drawing.Size(124, 23);
            this.copyCodeButton.TabIndex = 1;
            this.copyCodeButton.Text = "Kopiuj do schowka";
            this.copyCodeButton.UseVisualStyleBackColor = true;
            this.copyCodeButton.Click += new System.EventHandler(this.copyCodeButton_Click);
            // 
            // productCode
            // 
            this.productCode.Dock = System.Windows.Forms.DockStyle.Top;
            this.productCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 27F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.productCode.Location = new System.Drawing.Point(3, 16);
            this.productCode.Name = "productCode";
            this.productCode.Size = new System.Drawing.Size(312, 45);
            this.productCode.TabIndex = 0;
            this.productCode.Text = "........";
            this.productCode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // activateButton
            // 
            this.activateButton.Location = new System.Drawing.Point(32, 322);
            this.activateButton.Name = "activateButton";
            this.activateButton.Size = new System.Drawing.Size(132, 37);
            this.activateButton.TabIndex = 2;
            this.activateButton.Text = "Aktywuj";
            this.activateButton.UseVisualStyleBackColor = true;
            this.activateButton.Click += new System.EventHandler(this.button2_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(170, 322);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(132, 37);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Anuluj";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::WelriTec.Properties.Resources.mowik_print1;
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(93, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(154, 104);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // labelVersion
            // 
            this.labelVersion.Location = new System.Drawing.Point(93, 123);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(154, 23);
            this.labelVersion.TabIndex = 5;
            this.labelVersion.Text = "label1";
            this.labelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.activationCode);
            this.groupBox2.Location = new System.Drawing.Point(13, 258);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(318, 58);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Kod aktywujący";
            // 
            // activationCode
            // 
            this.activationCode.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.activationCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.activationCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.activationCode.Location = new System.Drawing.Point(3, 16);
            this.activationCode.Name = "activationCode";
            this.activationCode.Size = new System.Drawing.Size(312, 29);
            this.activationCode.TabIndex = 0;
            this.activationCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.activationCode.WordWrap = false;
            // 
            // Activator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(342, 372);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.activateButton);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "Activator";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MÓWik Print 1.0 - Rejestracja";
            this.Load += new System.EventHandler(this.Activator_Load);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
        
    }

}
