/*
 * Keeps one running copy of the application per entry assembly and lets later copies hand XML
 * payloads to it. A named mutex decides which copy is first. The first copy calls
 * InitializeFirstInstance, which opens an inbound named-pipe server, while a later copy gets false
 * and uses SendPayload instead. Each connection carries one payload. ServerCallback deserializes
 * it, passes it to the subclass's PayloadReceived, and then makes a fresh server, unless the
 * payload has SignalQuit set. A single lock object guards the server stream field, which both the
 * caller's thread and the pipe's callback thread replace.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.IO.Pipes;
using System.Xml.Serialization;
using System.Reflection;
using System.Timers;

namespace DataWallet2
    {
    /// <summary>
    /// Base of every payload type. XmlSerializer needs the public parameterless constructor and the
    /// public read-write properties.
    /// </summary>
    public class MutexNamedPipeXmlPayload
        {
        /// <summary>
        /// When true, the receiving server stops listening after this payload and does not pass it
        /// on to PayloadReceived.
        /// </summary>
        [XmlElement ( "SignalQuit" )]
        public bool SignalQuit
            {
            get;
            set;
            }

        public MutexNamedPipeXmlPayload( )
            {
            }
        }

    /// <summary>
    /// P fixes the XML type that both SendPayload and ServerCallback serialize. Subclasses decide
    /// how received payloads are stored and later read.
    /// </summary>
    public abstract class MutexNamedPipe<P> : IDisposable where P : MutexNamedPipeXmlPayload
        {
        private readonly object _namedPiperServerThreadLock = new object ( );
        private string MutexName;
        private string PipeName;
        /// <summary>
        /// Filled by the Mutex constructor's createdNew output, and possibly overridden by the pipe
        /// probe under Mono.
        /// </summary>
        private bool _firstApplicationInstance;
        private Mutex _mutexApplication;
        private NamedPipeServerStream _namedPipeServerStream;

        public MutexNamedPipe( string sMutexName = null, string sPipeName = null )
            {
            MutexName = sMutexName;
            // A null or empty name falls back to one derived from the entry assembly, so separate
            // copies of the same program meet on the same mutex and pipe.
            if ( string.IsNullOrEmpty ( MutexName ) ) MutexName = UniqueIdentifier ( true );
            PipeName = sPipeName;
            if ( string.IsNullOrEmpty ( sPipeName ) ) PipeName = UniqueIdentifier ( false );
            }

        private static string UniqueIdentifier( bool bMutex )
            {
            string sm = "MNP_Mutex-{0}";
            string sp = "MNP_Pipe-{0}";
            // Used when there is no entry assembly or its name can't be read. Every such process
            // then shares the names built from it.
            string sid = "DEFAULT";
            Assembly aEntry = Assembly.GetEntryAssembly ( );
            if ( aEntry != null )
                {
                var an = aEntry.GetName ( );
                if ( an != null )
                    {
                    sid = an.Name;
                    }
                }

            // For an entry assembly named DataWallet2, this gives "MNP_Mutex-DataWallet2" for the
            // mutex and "MNP_Pipe-DataWallet2" for the pipe.
            return string.Format ( bMutex ? sm : sp, sid );
            }

        public bool IsOpen
            {
            get
                {
                lock ( _namedPiperServerThreadLock )
                    {
                    // True only while a server stream exists, which is from a successful
                    // CreateServer until a connection has been handled. It is briefly false
                    // between one connection and the next server.
                    return _namedPipeServerStream != null;
                    }
                }
            }

        private bool IsApplicationFirstInstance( )
            {
            // The answer is worked out once and cached, so repeated calls do not create more
            // mutexes. The first instance keeps owning the mutex until Dispose.
            if ( _mutexApplication == null )
                {
                // Asks for initial ownership, so createdNew comes back true only for the process
                // that made the named mutex.
                _mutexApplication = new Mutex ( true, MutexName, out _firstApplicationInstance );

                // Mono's named mutexes are per process, so there every copy is told it is first;
                // a copy whose pipe already has a server answering counts as a later one.
                if ( _firstApplicationInstance && Type.GetType ( "Mono.Runtime" ) != null )
                    _firstApplicationInstance = !PipeServerAnswers ( );
                }

            return _firstApplicationInstance;
            }

        /// <summary>
        /// Connects to the pipe and leaves at once; the server swallows a connection without a
        /// payload and resumes listening, which it is given time for before a payload is sent.
        /// </summary>
        private bool PipeServerAnswers( )
            {
            try
                {
                using ( NamedPipeClientStream npcs = new NamedPipeClientStream ( ".", PipeName, PipeDirection.Out ) )
                    npcs.Connect ( 250 );
                // Any failure to connect within 250 ms, such as a timeout or no such pipe, lands
                // in the catch and counts as no server.
                Thread.Sleep ( 500 );
                return true;
                }
            catch ( Exception )
                {
                return false;
                }
            }

        public bool InitializeFirstInstance( out string sInitializationError )
            {
            sInitializationError = null;
            // A later instance gets false with no error message, which tells it apart from a first
            // instance whose server failed to start.
            if ( !IsApplicationFirstInstance ( ) ) return false;
            return CreateServer ( out sInitializationError );
            }

        public abstract bool PayloadAvailable( out P payload );

        protected abstract void PayloadReceived( P payload );

        /// <summary>
        /// Connects as a client, writes one serialized payload and closes. Closing ends the stream
        /// that the server is deserializing. Any failure, including no server within 3 seconds,
        /// returns false with the exception's message.
        /// </summary>
        public bool SendPayload( P namedPipePayload, out string sErrorMessage )
            {
            sErrorMessage = null;
            bool bRet = false;
            try
                {
                using ( NamedPipeClientStream npcs = new NamedPipeClientStream ( ".", PipeName, PipeDirection.Out ) )
                    {
                    npcs.Connect ( 3000 );
                    // Serializing as P, rather than as the base payload type, means the subclass's
                    // extra elements, such as the argument list, reach the server.
                    var xsSubmit = new XmlSerializer ( typeof(P) );
                    xsSubmit.Serialize ( npcs, namedPipePayload );
                    bRet = true;
                    }
                }
            catch ( Exception ex )
                {
                bRet = false;
                sErrorMessage = ex.Message;
                }

            return bRet;
            }

        private bool CreateServer( out string sErrorMessage )
            {
            sErrorMessage = null;
            lock ( _namedPiperServerThreadLock )
                {
                try
                    {
                    try
                        {
                        // The access list denies the network service account, allows the current
                        // user to read and write, and gives the token's owner full control.
                        var networkSid = new SecurityIdentifier ( WellKnownSidType.NetworkServiceSid, null );
                        var currentIdentity = WindowsIdentity.GetCurrent ( );
                        var userSid = currentIdentity.User;
                        PipeSecurity pipeAccess = new PipeSecurity ( );
                        PipeAccessRule par = new PipeAccessRule ( networkSid, PipeAccessRights.ReadWrite, AccessControlType.Deny );
                        pipeAccess.AddAccessRule ( par );
                        if ( userSid != null )
                            {
                            par = new PipeAccessRule ( userSid, PipeAccessRights.ReadWrite, AccessControlType.Allow );
                            pipeAccess.AddAccessRule ( par );
                            }
                        var ownerId = currentIdentity.Owner;
                        if ( ownerId != null )
                            {
                            par = new PipeAccessRule ( ownerId, PipeAccessRights.FullControl, AccessControlType.Allow );
                            pipeAccess.AddAccessRule ( par );
                            }

                        // One server instance, inbound only, byte mode, with asynchronous waits so
                        // BeginWaitForConnection can be used. The zeros request default buffer
                        // sizes.
                        _namedPipeServerStream = new NamedPipeServerStream ( PipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 0, 0, pipeAccess );
                        }
                    catch ( Exception ex ) when ( ex is NotImplementedException || ex is PlatformNotSupportedException )
                        {
                        // Where Windows identities or pipe access rules are not supported (Mono),
                        // the server is made without the access rules.
                        _namedPipeServerStream = new NamedPipeServerStream ( PipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 0, 0 );
                        }
                    // Returns at once. ServerCallback runs on a pool thread when a client
                    // connects.
                    _namedPipeServerStream.BeginWaitForConnection ( ServerCallback, _namedPipeServerStream );
                    }
                catch ( Exception ex )
                    {
                    sErrorMessage = ex.Message;
                    // A stream that was built but failed to start waiting is closed here, so
                    // IsOpen reports false and no half-made server is left behind.
                    if ( _namedPipeServerStream != null )
                        {
                        _namedPipeServerStream.Close ( );
                        _namedPipeServerStream.Dispose ( );
                        }
                    _namedPipeServerStream = null;
                    }
                }

            // Success is judged only by whether an error message was recorded.
            return sErrorMessage == null;
            }

        private void ServerCallback( IAsyncResult iAsyncResult )
            {
            bool bQuitting = false;
            try
                {
                // Runs outside the lock. After Dispose closes the stream, this throws
                // ObjectDisposedException.
                _namedPipeServerStream.EndWaitForConnection ( iAsyncResult );
                lock ( _namedPiperServerThreadLock )
                    {
                    var xsSubmit = new XmlSerializer ( typeof(P) );
                    P xsRequest = (P) xsSubmit.Deserialize ( _namedPipeServerStream );
                    // A quit request is neither queued nor passed on. It only stops the server
                    // from being made again.
                    if ( xsRequest.SignalQuit )
                        {
                        bQuitting = true;
                        }
                    else
                        {
                        PayloadReceived ( xsRequest );
                        }
                    }
                }
            catch ( ObjectDisposedException )
                {
                // Shutdown path: the finally block still runs before this return, and no new
                // server is created.
                return;
                }
            catch ( Exception )
                {
                }
            finally
                {
                // Each server handles exactly one connection. It is torn down here whether the
                // payload was good, malformed or missing, as with PipeServerAnswers' empty probe.
                lock ( _namedPiperServerThreadLock )
                    {
                    _namedPipeServerStream.Close ( );
                    _namedPipeServerStream.Dispose ( );
                    _namedPipeServerStream = null;
                    }
                }

            // Recreating the server after every connection keeps the single-instance listener
            // available. Any error in doing so is dropped and leaves IsOpen false.
            if ( !bQuitting )
                {
                CreateServer ( out var _ );
                }
            }

        public void Dispose( )
            {
            // Read once: the pipe callback may null the field at any moment.
            _namedPipeServerStream?.Dispose ( );
            // Disposing the mutex gives up this process's claim as first instance.
            if ( _mutexApplication != null ) _mutexApplication.Dispose ( );
            }
        }
    }
