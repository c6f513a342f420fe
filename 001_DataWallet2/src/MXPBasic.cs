/*
 * Defines a payload that carries command-line arguments, and a single-instance pipe that queues
 * each received payload for later pickup. The pipe's callback thread enqueues in PayloadReceived
 * while callers of PayloadAvailable dequeue, and the concurrent queue lets both sides run without
 * a lock.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DataWallet2
    {
    public class MXPBasicPayload : MutexNamedPipeXmlPayload
        {
        [XmlElement ( "CommandLineArguments" )]
        public List <string> CommandLineArguments
            {
            get;
            set;
            } = new List <string> ( );

        public MXPBasicPayload( )
            {
            }
        }

    public class MXPBasic : MutexNamedPipe <MXPBasicPayload>
        {
        private ConcurrentQueue <MXPBasicPayload> _queue = new ConcurrentQueue <MXPBasicPayload> ( );

        public override bool PayloadAvailable( out MXPBasicPayload payload )
            {
            // Returns false, with payload left at its default of null, when nothing is queued.
            return _queue.TryDequeue ( out payload );
            }

        protected override void PayloadReceived( MXPBasicPayload payload )
            {
            _queue.Enqueue ( payload );
            }

        public MXPBasic( ) : base ( )
            {
            }
        }
    }
