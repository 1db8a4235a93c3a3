// Stand-in for the taldario.Communication library, which no registry serves: a named-pipe server
// that raises OnNewMessage for every line a client sends, built on System.IO.Pipes.
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace taldario.Communication
{
    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    public class PipeServer
    {
        private readonly string _pipeName;
        private Thread _thread;
        private volatile bool _shutdown;

        public PipeServer(string pipeName, string serverName)
        {
            _pipeName = pipeName;
            ServerName = serverName;
        }

        public string ServerName { get; }

        public event EventHandler<MessageEventArgs> OnNewMessage;

        public static bool ServerInstanceRunning(string pipeName)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
                {
                    client.Connect(500);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Start()
        {
            _shutdown = false;
            _thread = new Thread(Listen) { Name = "PipeServer " + _pipeName, IsBackground = true };
            _thread.Start();
        }

        public void PrepareShutdown()
        {
            _shutdown = true;
        }

        public void Stop()
        {
            _shutdown = true;
            if (_thread == null)
                return;
            // Wakes the listener that waits for a connection, then waits for it to end.
            ServerInstanceRunning(_pipeName);
            if (!_thread.Join(TimeSpan.FromSeconds(5)))
                throw new ApplicationException("The pipe server " + _pipeName + " did not stop.");
            _thread = null;
        }

        private NamedPipeServerStream CreateServerStream()
        {
            return new NamedPipeServerStream(_pipeName, PipeDirection.In, NamedPipeServerStream.MaxAllowedServerInstances);
        }

        private void Listen()
        {
            var server = CreateServerStream();
            while (!_shutdown)
            {
                server.WaitForConnection();
                // The next instance is made before this one closes, so the pipe never disappears
                // and a client that connects meanwhile is not lost.
                var connected = server;
                server = CreateServerStream();
                using (connected)
                {
                    if (_shutdown)
                        break;
                    try
                    {
                        using (var reader = new StreamReader(connected))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                                OnNewMessage?.Invoke(this, new MessageEventArgs(line));
                        }
                    }
                    catch (IOException)
                    {
                    }
                }
            }
            server.Dispose();
        }
    }

    public class PipeClient
    {
        private readonly string _pipeName;

        private PipeClient(string pipeName)
        {
            _pipeName = pipeName;
        }

        public static PipeClient CreatePipeClient(string pipeName)
        {
            return new PipeClient(pipeName);
        }

        public bool SendMessage(string message)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", _pipeName, PipeDirection.Out))
                {
                    client.Connect(5000);
                    using (var writer = new StreamWriter(client))
                        writer.WriteLine(message);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
