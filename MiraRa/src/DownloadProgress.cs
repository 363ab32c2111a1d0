/*
 * Shows a small fixed tool window that downloads one web resource to a local file on a background
 * worker, marshalling progress and completion back to the UI thread with Invoke. The constructor
 * stores the source and destination and starts the worker right away. The worker streams the
 * response into the file and reports a percentage. When it ends, it deletes the file on cancel and
 * closes the form. Window_Closing and the worker coordinate through shared flags: a user close
 * only asks the worker to stop, and the form closes once the worker has set mFinish or mCancelled.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using MiraRa._2021.My;

namespace MiraRa._2021
{
	[DesignerGenerated()]
	public class DownloadProgress : Form
	{
		
		//Form se reemplaza para invalidar la Dispose para limpiar la lista de componentes.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
					components.Dispose();
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		
		private System.ComponentModel.IContainer components;
		
		//NOTA: el procedimiento siguiente es necesario para el Diseñador de Windows Forms
		//Se puede modificar usando el Diseñador de Windows Forms.  
		//No lo modifique con el editor de código.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadProgress));
			this.Label1 = new System.Windows.Forms.Label();
			this.ProgressBar1 = new System.Windows.Forms.ProgressBar();
			this.LBPercent = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//'Label1
			//
			resources.ApplyResources(this.Label1, "Label1");
			this.Label1.Name = "Label1";
			//'ProgressBar1
			//
			resources.ApplyResources(this.ProgressBar1, "ProgressBar1");
			this.ProgressBar1.Name = "ProgressBar1";
			//'LBPercent
			//
			resources.ApplyResources(this.LBPercent, "LBPercent");
			this.LBPercent.Name = "LBPercent";
			//'DownloadProgress
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.LBPercent);
			this.Controls.Add(this.ProgressBar1);
			this.Controls.Add(this.Label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "DownloadProgress";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		internal virtual System.Windows.Forms.Label Label1
		{
			get
			{
				return _Label1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label1 = value;
			}
		}
		
		internal virtual System.Windows.Forms.ProgressBar ProgressBar1
		{
			get
			{
				return _ProgressBar1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ProgressBar1 = value;
			}
		}
		
		internal virtual System.Windows.Forms.Label LBPercent
		{
			get
			{
				return _LBPercent;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LBPercent = value;
			}
		}
		
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.Windows.Forms.Label _Label1;
		
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.Windows.Forms.ProgressBar _ProgressBar1;
		
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.Windows.Forms.Label _LBPercent;
		public delegate void DownloadCompleteSafe(bool cancelled);
		public delegate void ChangeTextsSafe(long length, int position, int percent, double speed);
		private string mFile;
		private string mDestination;
		private bool mFinish;
		private bool mCancelDownload;
		
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.ComponentModel.BackgroundWorker _bgworker;
		/// <summary>
		/// The setter detaches BackgroundWorker1_DoWork from any previous worker and attaches it to
		/// the new one, so only the current worker runs the download.
		/// </summary>
		private System.ComponentModel.BackgroundWorker bgworker
		{
			get
			{
				return _bgworker;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				System.ComponentModel.DoWorkEventHandler value1 = BackgroundWorker1_DoWork;
				if (_bgworker != null)
				{
					_bgworker.DoWork -= value1;
				}
				_bgworker = value;
				if (_bgworker != null)
				{
					_bgworker.DoWork += value1;
				}
			}
		}

		bool mCancelled;

        public DownloadProgress(string downloadfile, string destination)
        {
			FormClosing += Window_Closing;
			// Must be assigned before RunWorkerAsync below, because assignment is what wires the
			// DoWork handler.
			bgworker = new BackgroundWorker();

			//This call is required by the Windows Form Designer.
			InitializeComponent();
			mFile = downloadfile;
			mDestination = destination;
			CreateHandle();
			bgworker.RunWorkerAsync();
		}

		public void ChangeTexts(long length, int position, int percent, double speed)
		{
			// The label shows the bar's value from before this update, so the text trails the bar
			// by one report.
			LBPercent.Text = Conversions.ToString(ProgressBar1.Value) + " %";
			ProgressBar1.Value = percent;
		}
		
		private void DownloadComplete(bool cancelled)
		{
			
		}

		/// <summary>
		/// Runs on the worker thread, so every UI change goes through Invoke.
		/// </summary>
		private void BackgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
		{
			HttpWebResponse webResponse;
            try
            {
				// Open a connection
				HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(mFile);

				// Request response:
				webResponse = (HttpWebResponse)webRequest.GetResponse();
            }
			catch (Exception)
			{
				// If the connection or response fails, no file is created; the method reports a
				// cancelled completion, closes the form and returns.
				Interaction.MsgBox(My.Resources.Resources.msgErrorDescargando, MsgBoxStyle.Critical, "MiraRa");
				DownloadCompleteSafe DownloadCompleteInvoke = new DownloadCompleteSafe(DownloadComplete);
				Invoke(DownloadCompleteInvoke, new object[] { true });
				mCancelled = true;
				Invoke(new Action(Close));
				return;
			}
			long FileSize = webResponse.ContentLength;

			// It will store the current number of bytes we retrieved from the server
			int Position = 0;

			// Invoke method and pass parameters
			ChangeTextsSafe ChangeTextsInvoke = new ChangeTextsSafe(ChangeTexts);
			// Resets the display to 0 % before any bytes arrive.
			Invoke(ChangeTextsInvoke, new object[] { FileSize, Position, 0, 0 });


			// Create a new file stream where we will be saving the data (local drive)
			FileStream sw = new FileStream(mDestination, FileMode.Create);
			try
			{

			Stopwatch stopwatch = new Stopwatch();
			double speed = -1;
			int speedsampling = 0;
			// Reads the response in 4096-byte chunks until the stream returns 0 bytes or a cancel
			// is requested; a cancel takes effect only between reads.
			while (true)
			{
				//Detener descarga si el usuario presiona canceldownload
				if (mCancelDownload)
				{
					break;
				}
				stopwatch.Start();
				// It will store the actual data bytes
				var bArr = new byte[4096];

				//Actual size of download
				int Size = webResponse.GetResponseStream().Read(bArr, 0, bArr.Length);

				// Add the current read size to the actual position
				Position += Size;

				int percent;

				// Example: 2048 of 8192 bytes gives 2048 / 8192 * 100 = 25.
				percent = FileSize > 0 ? (int)Math.Round(Position / (double)FileSize * 100) : 0;

				// Any exception from the UI update is recorded and cleared, so a failed progress
				// report never stops the download.
				try
				{
					Invoke(ChangeTextsInvoke, new object[] { FileSize, Position, percent, speed });
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Exception ex2 = ex;
					ProjectData.ClearProjectError();
				}
				// If data was not read, cancel
				if (Size == 0)
				{
					// Progress is reported before this check, so the final read of 0 bytes still
					// shows the full percentage.
					break;
				}

				// Write to the local file
				sw.Write(bArr, 0, Size);
				// The stopwatch accumulates time over five read-and-write cycles before it is
				// sampled.
				stopwatch.Stop();
				speedsampling += 1;
				if (speedsampling >= 5)
				{
					// 20480 is five reads of 4096 bytes. Dividing by the elapsed seconds gives
					// bytes per second. The value stays -1 until the first sample.
					speed = 20480.0 / (stopwatch.ElapsedMilliseconds / 1000.0);
					stopwatch.Reset();
					speedsampling = 0;
				}
			}
			}
			finally
			{
			// Close all streams
			webResponse.GetResponseStream().Close();
			webResponse.Close();
			// The file is closed before any delete, so File.Delete is not blocked by this stream.
			sw.Close();
			}

			if (mCancelDownload)
			{
				File.Delete(mDestination);

				DownloadCompleteSafe DownloadCompleteInvoke = new DownloadCompleteSafe(DownloadComplete);
				Invoke(DownloadCompleteInvoke, new object[] { true });
				// Set before Close is invoked so Window_Closing lets this second close through
				// with a Cancel result.
				mCancelled = true;
				Invoke(new Action(Close));
			}
			else
			{
				DownloadCompleteSafe DownloadCompleteInvoke = new DownloadCompleteSafe(DownloadComplete);
				Invoke(DownloadCompleteInvoke, new object[] { false });
				// Likewise lets the invoked Close pass, with an OK result.
				mFinish = true;
				Invoke(new Action(Close));
			}
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// A close the user starts before either flag is set is vetoed and turned into a cancel
			// request. The worker then deletes the partial file and closes the form itself.
			if (mFinish)
				DialogResult = DialogResult.OK;
			else if (mCancelled)
				DialogResult = DialogResult.Cancel;
			else
			{
				mCancelDownload = true;
				e.Cancel = true;
			}
		}
	}
}
