/*
 * Receives text messages from other processes on the same machine over a named pipe and raises an
 * event for each non-empty one. Run starts a background loop that opens one pipe instance at a
 * time and waits asynchronously for a client. The connect callback clears the waiting flag so the
 * loop can open the next instance, and hands the connected pipe to its own thread. That thread
 * reads until the client closes, then raises NewClientMessage. Stop clears the running flag, waits
 * for the loop to exit, then connects once to the instance still waiting so its pending wait
 * completes.
 */
using System;

using System.IO.Pipes;
using System.Threading;
using System.Windows.Forms;
using System.IO;

namespace PeldeVex
{
	public class WinCan_InterprocessServer
	{
		public delegate void NewMessageHandler(string message);
		/// <summary>
		/// Raised on the per-client worker thread, so handlers run there and not on the thread that
		/// called Run.
		/// </summary>
		public event NewMessageHandler NewClientMessage;

		/// <summary>
		/// Set while an instance waits for a client; ServerLoop opens no new instance until
		/// ClientConnecting clears it, so only one instance waits at a time.
		/// </summary>
		private bool m_ServerIsWaitingForConnection;
		private bool m_Running;
		Thread m_RunningThread;
		/// <summary>
		/// Auto-reset event set by ServerLoop as it exits; Stop blocks on it.
		/// </summary>
		EventWaitHandle m_TerminateHandle;
		private string m_PipeName;


		public WinCan_InterprocessServer(string uniqueName)
		{
			m_ServerIsWaitingForConnection = false;
			m_Running = false;
			m_RunningThread = null;
			m_TerminateHandle = new EventWaitHandle(false, EventResetMode.AutoReset);

			m_PipeName = "";
			m_PipeName = uniqueName;
		}

		public void Run()
		{
			if (m_Running)
			{
				return;
			}
			m_Running = true;

			m_RunningThread = new Thread(ServerLoop);
			m_RunningThread.Start();
		}

		public void Stop()
		{
			if (!m_Running)
			{
				return;
			}
			m_Running = false;
			Application.DoEvents();

			// Waits until ServerLoop has left its loop, so no new instance is opened after the
			// wake-up connect below.
			m_TerminateHandle.WaitOne();

			// notwendig, um Thread-Abbruch anzustossen
			NamedPipeClientStream pipeClient = new NamedPipeClientStream(".",
				m_PipeName, PipeDirection.Out, PipeOptions.Asynchronous);
			try
			{
				// One-millisecond timeout; if no instance is listening the connect throws and Stop
				// returns without writing.
				pipeClient.Connect(1);
			}
			catch
			{
				pipeClient.Close();
				pipeClient.Dispose();
				pipeClient = null;
				return;
			}
			
			StreamWriter oStreamWriter = new StreamWriter(pipeClient);
			// The empty write completes the pending wait; the worker then reads an empty string
			// and raises no event.
			oStreamWriter.Write("");
			oStreamWriter.Flush();
			
			pipeClient.Close();
			pipeClient.Dispose();
			pipeClient = null;
		}

		public string PipeName
		{
			get
			{
				return m_PipeName;
			}
			set
			{
				m_PipeName = value;
			}
		}

		#region private methods	


		private void ServerLoop()
		{
			while (m_Running)
			{
				if (!m_ServerIsWaitingForConnection)
				{
					ProcessNextClient();
				}
				// Sleeps 1 ms per pass so the loop does not spin at full speed while a wait is
				// pending.
				Thread.Sleep(1);
			}
			m_TerminateHandle.Set();
		}

		private void ProcessNextClient()
		{
			try
			{
				// Allows up to 254 instances of this pipe name to exist at once.
				NamedPipeServerStream pipeServer =
					new NamedPipeServerStream(PipeName,
					PipeDirection.InOut, 254, PipeTransmissionMode.Message,
					PipeOptions.Asynchronous); // Asynchronous is important here!			

				// WaitForConnection is vollständig asynchron
				// das kann dazu führen, dass 2 Clients den "NamedPipeServerStream" benutzen wollen
				// zu Konfliktvermeidung wird mit m_ServerIsWaitingForConnection die Steuerung angehalten
				m_ServerIsWaitingForConnection = true;
				pipeServer.BeginWaitForConnection(
					new AsyncCallback(ClientConnecting), pipeServer);
			}
			catch (Exception)
			{
			}
		}


		/// <summary>
		/// Methode wird durch Client ausgelöst
		/// </summary>
		private void ClientConnecting(IAsyncResult result)
		{
			NamedPipeServerStream pipeServer =
			  (NamedPipeServerStream)result.AsyncState;
			pipeServer.EndWaitForConnection(result);
			m_ServerIsWaitingForConnection = false;
			Thread oThread = new Thread(ProcessClientThread);
			oThread.Start(pipeServer);
		}


		private void ProcessClientThread(object o)
		{
			NamedPipeServerStream pipeServer =
			  (NamedPipeServerStream)o;

			string request = ReadStream(pipeServer);
			if (NewClientMessage != null)
			{
				if (request != "")
				{
					NewClientMessage(request);
				}
			}

			pipeServer.Close();
			pipeServer.Dispose();
		}

		#endregion





		#region helper



		private static string ReadStream(NamedPipeServerStream pipeServer)
		{
			string sResult = "";
			// Read request from the client. Client controls
			// the duplex connection mode. 
			StreamReader sr = new StreamReader(pipeServer);
			// ReadToEnd returns only after the client closes its end, so each connection carries
			// exactly one message.
			sResult = sr.ReadToEnd(); // get rest of message 
			return sResult;
		}


		#endregion
	}
}
