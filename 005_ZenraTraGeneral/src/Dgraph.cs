/*
 * Keeps a directed graph of vertices and edges in which every entity a graph owns sits on one
 * circular doubly linked list headed by the graph's base anchor. Each vertex also heads two
 * circular rings of edges: the edges leading to its parents and the edges leading to its children.
 * GraphEnum walks one of these rings, and EntityEnumeration walks the graph list filtered by type.
 * Assigning an anchor's Owner is the single path by which it joins or leaves a graph, and it
 * raises the birth and death events. TopologicalSort clears the marks, runs a depth-first Visit
 * that gives each vertex a level, copies the levels to TopLevel and may then raise them. Defining
 * DEBUG here keeps the Debug.Assert checks on these list invariants active in this file.
 */
#define DEBUG
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace ZenraTra.General
{
    /// <summary>
    ///  Directed graph vertex/edge structure
    /// </summary>
    /// <seealso cref="Dgraph.Vertex"/>
    /// <seealso cref="Dgraph.Edge"/>

    public class Dgraph : IDisposable
    {
        #region EntityEvent framework

        // see http://www.codeguru.com/csharp/csharp/cs_syntax/round/article.php/c15091__2/ 

        public delegate void EntityBirth(object sender, Anchor anc);
        public delegate void EntityChange(object sender, Anchor anc);
        public delegate void EntityDeath(object sender, Anchor anc);

        /// <summary>
        /// These events are raised only through Birth, Death and Change below, and each of those
        /// skips the base anchor, so subscribers hear only about vertices and edges.
        /// </summary>
        public event EntityBirth EntityBirthEvent = null;
        public event EntityDeath EntityDeathEvent = null;
        public event EntityChange EntityChangeEvent = null;

        #endregion
        #region Constructor

        /// <summary>
        /// Head of the circular list of the graph's vertices and edges; it stands for no entity and
        /// is the end marker for every walk over that list.
        /// </summary>
        private Anchor _anchor = null;

        public Dgraph()
        {
            _anchor = new Anchor(true);
            // Link puts the base anchor after itself, which leaves its ring pointing at itself,
            // and Birth ignores it, so a new graph starts empty and raises no event.
            _anchor.Owner = this;
        }


        #endregion
        #region about Enumerators

        /// <summary>
        /// Return enumeration of Anchor objects
        /// </summary>
        /// <typeparam name="T">T must be a subclass of "Anchor"</typeparam>
        /// <returns>An EntityEnumeration object: GetEnumerator lets
        /// the calling code (e.g. foreach) do the required enumeration</returns>
        public EntityEnumeration<T> Entities<T>() where T : Anchor
        {
            return new EntityEnumeration<T>(this);
        }

        /// <summary>
        /// Copies the enumeration into a new list. With a null comparer the list keeps link order,
        /// newest entity first; otherwise List.Sort orders it, and that sort does not keep the
        /// relative order of equal items.
        /// </summary>
        public List<T> ListOf<T>(IComparer<T> cmpr) where T : Anchor
        {
            EntityEnumeration<T> eet = new EntityEnumeration<T>(this);

            List<T> tv = new List<T>();
            foreach (T t in eet)
            {
                tv.Add(t);
            }

            if (cmpr != null)
                tv.Sort(cmpr);

            return tv;
        }

        public List<T> ListOf<T>() where T : Anchor
        {
            return ListOf<T>(null);
        }

        #endregion
        #region About emptiness

        /// <summary>
        /// True when the base anchor's ring points back at itself, that is when no vertex or edge
        /// is linked.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return BaseAnchor.Empty;
            }
        }

        internal Anchor BaseAnchor
        {
            get
            {
                return _anchor;
            }
        }

        #endregion

        #region edge-related stuff

        /// <summary>
        /// The Edge constructor links the edge to both vertices and joins the graph that owns
        /// vtxFrom, raising that graph's birth event; this graph is not consulted, and nothing
        /// prevents a second edge between the same pair.
        /// </summary>
        public Edge EdgeAdd(Vertex vtxFrom, Vertex vtxTo)
        {
            Edge e = new Edge(vtxFrom, vtxTo);

            return e;
        }

        /// <summary>
        /// Walks vtxFrom's ring of child edges from its head and returns the first edge whose child
        /// is vtxTo, or null when vtxFrom has no children or none of them match.
        /// </summary>
        public Edge EdgeExists(Vertex vtxFrom, Vertex vtxTo)
        {
            Dgraph.GraphEnum ge = new GraphEnum(vtxFrom, ERelation.Children);

            Vertex v;
            Edge edg;
            while ((v = ge.NextVertex(out edg)) != null)
            {
                if (v == vtxTo)
                    return edg;
            }

            return null;

        }
        #endregion

        #region TopologicalSort-related stuff

        /// <summary>
        /// Visit treats any IMark above zero as already visited, so marks must be zeroed before
        /// each sort; stale levels from an earlier sort would stop the walk at once.
        /// </summary>
        protected void ClearMarks()
        {
            EntityEnumeration<Vertex> een = Entities<Vertex>();

            foreach (Vertex v in een)
            {
                v.IMark = 0;
            }
        }

        protected void VisitAll(ERelation erel)
        {
            EntityEnumeration<Vertex> een = Entities<Vertex>();

            foreach (Vertex v in een)
            {
                v.Visit(erel);
            }
        }

        /// <summary>
        /// Makes repeated passes over all vertices, always following children whatever relation the
        /// sort used, until a pass changes nothing. A vertex whose level is more than one below its
        /// lowest child is raised to one below that child, and a vertex without children is left
        /// alone because its lowest stays int.MaxValue.
        /// </summary>
        protected void MinimizeTopLevels()
        {
            // how many did we improve last loop?
            int cImproved = 0;

            // loop until we cannot improve any longer

            do
            {
                cImproved = 0;

                EntityEnumeration<Vertex> een = Entities<Vertex>();

                // Test whether we can move this vertex further 
                // from the top: the geometry is better.
                foreach (Vertex v in een)
                {
                    // what's the most movable parent situation?
                    int iLowestChild = int.MaxValue;

                    GraphEnum ge = new GraphEnum(v, ERelation.Children);
                    Vertex vChild = null;
                    while ((vChild = ge.NextVertex()) != null)
                    {
                        if (vChild.TopLevel < iLowestChild)
                            iLowestChild = vChild.TopLevel;
                    }

                    // make a decision to improve the situation
                    if (iLowestChild != int.MaxValue && v.TopLevel < iLowestChild - 1)
                    {
                        v.TopLevel = iLowestChild - 1;
                        ++cImproved;
                    }
                }


            } while (cImproved > 0);
        }

        /// <summary>
        /// Do a topological sort on the graph atop the caller's preferred
        /// Relation criterion.  To sort on both, make two passes by calling 
        /// TopologicalSort twice with the two criteria.
        /// </summary>
        /// <param name="erel"></param>
        /// <param name="bMinimize"></param>
        public void TopologicalSort(ERelation erel, bool bMinimize)
        {
            // Order matters: the marks are cleared, VisitAll gives every vertex a mark, the marks
            // are copied to TopLevel, and only then may minimizing adjust them.
            ClearMarks();
            VisitAll(erel);

            // Now, for each vertex, distribute it at its Mark
            EntityEnumeration<Vertex> een = Entities<Vertex>();

            foreach (Vertex v in een)
            {
                // With Children, a vertex with no children gets 1, its parent 2 and its
                // grandparent 3, because each level is one more than the highest level reached
                // through erel. With Parents, the roots get 1.
                v.TopLevel = v.IMark;
            }

            if (bMinimize)
                MinimizeTopLevels();
        }

        /// <summary>
        /// Keys are serial numbers. The base anchor's serial maps to the Dgraph itself and every
        /// other serial maps to its vertex or edge, so the table holds one more item than the graph
        /// has entities.
        /// </summary>
        public Hashtable IndexBySerial()
        {
            Hashtable ht = new Hashtable();

            ht[BaseAnchor.Serial] = this; // just so someone can find it

            // The walk starts after the base anchor and stops on returning to it, so each linked
            // entity is visited once.
            for (Anchor anc = BaseAnchor.Next; !anc.Base; anc = anc.Next)
            {
                ht[anc.Serial] = anc;
            }

            return ht;
        }

        #endregion

        #region change-notification-related stuff

        public enum ERelation { Parents, Children };


        /// <summary>
        /// Anchors call this when they join, leave or change. The base anchor check matters because
        /// the constructor sets the base anchor's Owner, which would otherwise announce it as a new
        /// entity.
        /// </summary>
        protected internal void Birth(Anchor anc)
        {
            if (anc == BaseAnchor)
                return;

            RaiseBirthEvent(anc);
        }

        protected internal void Death(Anchor anc)
        {
            if (anc == BaseAnchor)
                return;

            RaiseDeathEvent(anc);
        }

        protected internal void Change(Anchor anc)
        {
            if (anc == BaseAnchor)
                return;

            RaiseChangeEvent(anc);
        }

        private void RaiseBirthEvent(Anchor anc)
        {
            if (EntityBirthEvent == null)
                return;

            // The invocation list is copied before any handler runs, so handlers added or removed
            // during the raise do not change who hears this event. Handlers run in subscription
            // order, and an exception from one stops the rest.
            Delegate[] ad = EntityBirthEvent.GetInvocationList();
            foreach (EntityBirth eb in ad)
            {
                eb(this, anc);
            }
        }

        private void RaiseDeathEvent(Anchor anc)
        {
            if (EntityDeathEvent == null)
                return;

            Delegate[] ad = EntityDeathEvent.GetInvocationList();
            foreach (EntityDeath eb in ad)
            {
                eb(this, anc);
            }
        }

        private void RaiseChangeEvent(Anchor anc)
        {
            if (EntityChangeEvent == null)
                return;

            Delegate[] ad = EntityChangeEvent.GetInvocationList();
            foreach (EntityChange eb in ad)
            {
                eb(this, anc);
            }
        }

        #endregion
        #region destructor/Dispose

        ~Dgraph()
        {
            Dispose();
        }

        /// <summary>
        /// Each pass disposes the entity right after the base anchor, which is the newest one.
        /// Disposing a vertex also unlinks all of its edges, so each pass removes at least one
        /// entity, and the loop ends when the ring is empty. A death event fires for each entity as
        /// it leaves.
        /// </summary>
        public virtual void Dispose()
        {
            while (!BaseAnchor.Empty)
            {
                Anchor anc = BaseAnchor.Next;

                Vertex v = anc as Vertex;
                Edge e = null;

                if (v != null)
                    v.Dispose();
                else
                {
                    e = anc as Edge;
                    Debug.Assert(e != null);
                    if (e != null)
                        e.Dispose();
                }

            }

            Debug.Assert(IsEmpty);
        }

        #endregion


        /// <summary>
        /// Anchor: a linked list non-entity
        /// </summary>
        public class Anchor
        {

            #region Serial-Number implementation

            /// <summary>
            /// Static, so one counter is shared by every anchor of every graph in the process, and
            /// base anchors use up serials too.
            /// </summary>
            static private int _iSerialNext = 0;    // where all serial numbers are born
            private int _iSerial = -1;              // my serial number

            /// <summary>
            /// Serial counts up from 0. Since Anchor constructor is not
            /// accessible outside this file, this works out as the order
            /// in which anchors have been kreated.
            /// </summary>
            public int Serial
            {
                get
                {
                    return _iSerial;
                }
            }

            //-------- Base flagThis is a base anchor: which is a bit weird, since
            // this means the most recent constructed Anchor object  will never
            // be the base.  But we allow the first ctor anchor to state that
            // he is the base, so the list will always end with the base vertex
            // and have before it as few as zero vertexes.
            bool bBase = false;

            /// <summary>
            /// Reset first puts the anchor in a ring of its own with no owner, which is the state
            /// that Link asserts.
            /// </summary>
            internal Anchor()
            {
                Reset();
                _iSerial = _iSerialNext++;
            }

            /// <summary>
            /// Only a graph's base anchor passes true; that flag is what ends every walk over the
            /// entity list.
            /// </summary>
            internal Anchor(bool bBase)
                : this()
            {
                this.bBase = bBase;
            }

            /// <summary>
            /// Help the person debugging to work out whose this is!
            /// </summary>
            public bool Base
            {
                get
                {
                    return bBase;
                }
            }
            #endregion
            #region Toplological-sort-related: _iMark and _iTopLevel

            public virtual string DisplayName
            {
                get
                {
                    return ToString();
                }
            }

            /// <summary>
            /// Example: a vertex with serial 5 shows as "ZenraTra.General.Dgraph+Vertex:#5", since
            /// base.ToString gives the full type name.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0}:#{1}", base.ToString(), _iSerial);
            }

            /// <summary>
            /// Working value of the topological sort: 0 before a visit, 1 while a visit is in
            /// progress, and the vertex's level once its visit ends.
            /// </summary>
            int _iMark = 0;

            public int IMark
            {
                get { return _iMark; }
                set { _iMark = value; }
            }

            /// <summary>
            /// Stays -1 until TopologicalSort assigns a level.
            /// </summary>
            int _iTopLevel = -1;

            public int TopLevel
            {
                get { return _iTopLevel; }
                set { _iTopLevel = value; }
            }

            #endregion
            #region Anchor Linking

            Anchor _dlNext = null;
            Anchor _dlPrev = null;

            /// <summary>
            /// Inserts this anchor directly after dl. Every entity therefore enters right after the
            /// base anchor, and the list runs from newest to oldest. This anchor must be in a ring
            /// of its own beforehand.
            /// </summary>
            private void Link(Anchor dl)
            {
                Debug.Assert(Empty);

                _dlNext = dl._dlNext;
                dl._dlNext = this;

                _dlPrev = dl;
                _dlNext._dlPrev = this;
            }

            /// <summary>
            /// Joins this anchor's neighbours to each other so the ring stays closed, then Reset
            /// clears the links and the owner as well.
            /// </summary>
            private void Unlink()
            {
                Debug.Assert(!Empty);

                _dlNext._dlPrev = _dlPrev;
                _dlPrev._dlNext = _dlNext;

                Reset();
            }

            #endregion

            #region Graph-ownership-related code

            Dgraph _dgOwner = null;

            private void Reset()
            {
                _dgOwner = null;
                _dlNext = this;
                _dlPrev = this;
            }

            /// <summary>
            /// For the base anchor this means the graph has no entities; for any other anchor it
            /// means the anchor is in no graph.
            /// </summary>
            internal bool Empty
            {
                get
                {
                    bool bEmpty = Next == this;

                    return bEmpty;
                }
            }

            internal Anchor Next
            {
                get
                {
                    return _dlNext;
                }
            }

            internal Anchor Previous
            {
                get
                {
                    return _dlPrev;
                }
            }

            protected internal Dgraph Owner
            {
                get
                {
                    return _dgOwner;
                }

                set
                {
                    // Assigning the current owner again does nothing and raises no event.
                    if (_dgOwner == value)
                        return; // nothing to do here
                    // Death is raised while the anchor is still linked and owned, and Birth only
                    // after it is linked into the new owner, so handlers always see it as a member
                    // of the graph they are told about.
                    if (_dgOwner != null)
                    {
                        // we're leaving our current owner, if any
                        _dgOwner.Death(this);
                        Unlink();
                    }

                    _dgOwner = value;

                    if (_dgOwner != null)
                    {
                        Link(_dgOwner.BaseAnchor);
                        _dgOwner.Birth(this);
                    }

                }

            }

            #endregion

            #region Graph-change-notification-related code

            /// <summary>
            /// An anchor without an owner raises nothing.
            /// </summary>
            protected internal void NotifyChange()
            {
                if (_dgOwner == null)
                    return;
                _dgOwner.Change(this);
            }

            #endregion



        }

        /// <summary>
        /// Structure that identifies an Edge plausibly across serialization.
        /// </summary>
        [Serializable]
        public struct EdgeIdentity
        {
            /// <summary>
            /// Serials of the parent and child vertices. The struct has no equality overrides, so
            /// default struct equality compares these two fields, and two edges between the same
            /// pair of vertices give equal identities.
            /// </summary>
            int iSerialParent;
            int iSerialChild;

            public EdgeIdentity(Edge edg)
            {
                iSerialParent = edg.Parent.Serial;
                iSerialChild = edg.Child.Serial;
            }
        }

        /// <summary>
        /// Edge: Linkage between two instances of "Vertex"
        /// </summary>
        public class Edge : Anchor, IDisposable
        {
            #region data

            protected internal Vertex _vtxChild;
            protected internal Vertex _vtxParent;

            /// <summary>
            /// Ring of all edges that share this edge's child vertex; its head is the child's
            /// _edgParent.
            /// </summary>
            protected internal Edge _edgChildNext;
            protected internal Edge _edgChildPrev;

            /// <summary>
            /// Ring of all edges that share this edge's parent vertex; its head is the parent's
            /// _edgChild.
            /// </summary>
            protected internal Edge _edgParentNext;
            protected internal Edge _edgParentPrev;

            #endregion
            #region methods

            /// <summary>
            /// Anchor's constructor runs first and assigns the serial. Link then joins both vertex
            /// rings and finally the parent's graph, so the birth event sees an edge that is
            /// already fully linked.
            /// </summary>
            protected internal Edge(Vertex vtxParent, Vertex vtxChild)
            {
                Reset();
                Link(vtxParent, vtxChild);
            }

            public EdgeIdentity Identity
            {
                get
                {
                    return new EdgeIdentity(this);
                }
            }

            #endregion
            #region IDisposable Members

            public void Dispose()
            {
                Unlink(); // take out of my owner's list
            }

            #endregion
            #region properties

            public Vertex Parent
            {
                get
                {
                    return _vtxParent;
                }
            }

            public Vertex Child
            {
                get
                {
                    return _vtxChild;
                }
            }

            #endregion

            #region Linking code

            /// <summary>
            /// Owner = null does nothing here when no owner is set; when Unlink calls this, the
            /// owner has already been cleared.
            /// </summary>
            private void Reset()
            {
                _edgParentNext = this;
                _edgParentPrev = this;

                _edgChildNext = this;
                _edgChildPrev = this;

                _vtxParent = null;
                _vtxChild = null;

                Owner = null;
            }

            /// <summary>
            /// Link THIS edge between these two guys
            /// </summary>
            /// <param name="vtxParent"></param>
            /// <param name="vtxChild"></param>
            internal void Link(Vertex vtxParent, Vertex vtxChild)
            {
                // Relinking an edge that already joins two vertices first removes it from the old
                // rings and raises its death event in the old graph; it then raises a birth event
                // on joining again.
                Unlink(); // might be in the wrong place

                LinkParent(vtxParent);
                LinkChild(vtxChild);

                Owner = vtxParent.Owner;
            }

            internal void Unlink()
            {
                // The owner is cleared first so the death event fires while Parent and Child still
                // return the vertices.
                Owner = null;

                UnlinkParent();
                UnlinkChild();

                Reset();
            }

            #endregion

            ~Edge()
            {
                Unlink();
            }

            private void LinkParent(Vertex vtxParent)
            {
                Debug.Assert(_vtxParent == null && vtxParent != null);
                _vtxParent = vtxParent;

                // As the only edge from this parent, it heads the ring and points at itself.
                if (_vtxParent._edgChild == null)
                {
                    // nobody else has this parent
                    _edgParentNext = this;
                    _edgParentPrev = this;
                    _vtxParent._edgChild = this;
                }
                else
                {
                    // insert ourself into the beginning of the list
                    _edgParentNext = _vtxParent._edgChild;
                    // The new edge goes between the head and the head's previous edge, so a walk
                    // from the head reaches it last; the head pointer does not change. Example:
                    // ring e1,e2, add e3, and the walk gives e1,e2,e3.
                    _edgParentPrev = _edgParentNext._edgParentPrev;
                    _edgParentPrev._edgParentNext = this;
                    _edgParentNext._edgParentPrev = this;
                }
            }

            /// <summary>
            /// Same as LinkParent, applied to the child's ring of parent edges.
            /// </summary>
            private void LinkChild(Vertex vtxChild)
            {
                Debug.Assert(_vtxChild == null && vtxChild != null);
                _vtxChild = vtxChild;

                if (_vtxChild._edgParent == null)
                {
                    // nobody else has this child
                    _edgChildNext = this;
                    _edgChildPrev = this;
                    _vtxChild._edgParent = this;
                }
                else
                {
                    // insert ourself into the beginning of the list
                    _edgChildNext = _vtxChild._edgParent;
                    _edgChildPrev = _edgChildNext._edgChildPrev;
                    _edgChildPrev._edgChildNext = this;
                    _edgChildNext._edgChildPrev = this;
                }
            }

            /// <summary>
            /// Does nothing when the edge has no parent, which makes Unlink harmless on a fresh
            /// edge.
            /// </summary>
            private void UnlinkParent()
            {
                if (_vtxParent == null)
                    return;

                _edgParentNext._edgParentPrev = _edgParentPrev;
                _edgParentPrev._edgParentNext = _edgParentNext;

                // If this edge was the head, the head moves to the next edge. If the next edge was
                // this one, it was the only edge, so the vertex gets a null head, which is what
                // ends the loop in Vertex.UnlinkChildren.
                if (_vtxParent._edgChild == this)
                {
                    // need to adjust first in list
                    _vtxParent._edgChild = _edgParentNext;
                    if (_edgParentNext == this)
                        _vtxParent._edgChild = null; // if it points to us, there is no first
                }

                _edgParentNext = this;
                _edgParentPrev = this;

                _vtxParent = null;
            }

            private void UnlinkChild()
            {
                if (_vtxChild == null)
                    return;

                _edgChildNext._edgChildPrev = _edgChildPrev;
                _edgChildPrev._edgChildNext = _edgChildNext;

                // Same head handling as UnlinkParent, applied to the child's ring, and it ends the
                // loop in Vertex.UnlinkParents.
                if (_vtxChild._edgParent == this)
                {
                    // need to adjust first in list
                    _vtxChild._edgParent = _edgChildNext;
                    if (_edgChildNext == this)
                        _vtxChild._edgParent = null; // if it points to us, there is no first
                }

                _edgChildNext = this;
                _edgChildPrev = this;

                _vtxChild = null;
            }
        }

        /// <summary>
        /// Vertex: An entity in the Dgraph, destined to have an associated Element
        /// </summary>
        public class Vertex : Anchor, IDisposable
        {
            #region data

            /// <summary>
            /// _edgParent heads the ring of edges where this vertex is the child, walked for
            /// Parents; _edgChild heads the ring where it is the parent, walked for Children.
            /// </summary>
            protected internal Edge _edgParent;
            protected internal Edge _edgChild;

            #endregion

            #region about <object data> (none)


            #region IDisposable Members

            public void Dispose()
            {
                Unlink();
            }

            #endregion

            #endregion

            #region methods

            /// <summary>
            /// A null owner throws ApplicationException; otherwise setting Owner links the vertex
            /// into the graph and raises its birth event.
            /// </summary>
            public Vertex(Dgraph dgOwner)
            {
                Reset();
                if (dgOwner == null)
                    throw new ApplicationException("Dgraph.Vertex: cannot construct orphan Vertex");
                else
                {
                    Owner = dgOwner;
                }

            }

            #endregion
            #region Destructor link/unlink

            /// <summary>
            /// Edges are removed first, each raising its own death event while the vertex is still
            /// in the graph. Reset then clears the owner, so the vertex's death event comes after
            /// those of its edges.
            /// </summary>
            internal void Unlink()
            {
                UnlinkParents();
                UnlinkChildren();
                Reset();
            }

            private void Reset()
            {
                _edgParent = null;
                _edgChild = null;

                Owner = null; // passes signal along to base anchor
            }

            ~Vertex()
            {
                Unlink();
            }


            protected internal void UnlinkParents()
            {
                // Each Edge.Unlink moves this head on to the next edge, or to null after the last
                // one, so the loop ends once every parent edge is gone.
                while (_edgParent != null)
                {
                    _edgParent.Unlink();
                }
            }

            protected internal void UnlinkChildren()
            {
                while (_edgChild != null)
                {
                    _edgChild.Unlink();
                }
            }

            #endregion
            #region Virtual functions for display

            /// <summary>
            /// Gives two spaces per level; zero or a negative count gives an empty string. Example:
            /// Indent(3) gives six spaces.
            /// </summary>
            protected string Indent(int i)
            {
                StringBuilder sb = new StringBuilder();

                while (i-- > 0)
                {
                    sb.Append("  ");
                }

                return sb.ToString();
            }




            #endregion

            #region ordinary graph functions

            protected internal void Visit(ERelation erel)
            {
                if (IMark > 0)
                    return; // already touched

                // Set before recursing so that a cycle leading back here returns at once instead
                // of recursing forever; to its caller this vertex then counts as level 1. Example
                // with Children on A->B->A: A is marked 1, B visits A, which returns, so B becomes
                // 2 and A becomes 3.
                IMark = 1;

                // sweep recursively through this guy's things
                GraphEnum ge = new GraphEnum(this, erel);

                int imax = 0;
                Vertex v = null;
                while ((v = ge.NextVertex()) != null)
                {
                    v.Visit(erel);
                    if (v.IMark > imax)
                        imax = v.IMark;
                }

                // A vertex with no related vertices gets 0 + 1 = 1.
                IMark = imax + 1; // = 1 = deepest sub, 2 = common
            }
            #endregion
        }

        /// <summary>
        /// GraphEnum: enumerate the things related to a given vertex
        /// </summary>
        public class GraphEnum
        {
            #region data

            /// <summary>
            /// _edg is the head captured at construction and is kept to detect a full circle;
            /// _edgNext is the cursor, and null means the walk is finished.
            /// </summary>
            protected internal Edge _edg = null;
            protected internal Edge _edgNext = null;

            protected internal bool _bParents = true;

            #endregion



            #region ctor/dtor

            public GraphEnum(Vertex vtx, ERelation erel)
            {
                _bParents = erel == Dgraph.ERelation.Parents;

                // A vertex with no edges of the asked kind leaves both fields null, so the first
                // call returns null.
                _edg = _bParents ? vtx._edgParent : vtx._edgChild;

                _edgNext = _edg;
            }
            #endregion
            #region public virtuals - Type-blind
            // see also: "Generic" methods below

            public Vertex NextVertex()
            {
                Edge dummy;
                return NextVertex(out dummy);
            }

            /// <summary>
            /// edgFollowed receives the edge that leads to the returned vertex, and null at the
            /// end. For Parents the cursor moves along the ring of edges that share this vertex as
            /// child; for Children it moves along the ring that shares it as parent.
            /// </summary>
            public Vertex NextVertex(out Edge edgFollowed)
            {
                edgFollowed = _edgNext;
                if (_edgNext == null)
                    return null;

                Vertex vtx = null;


                if (_bParents)
                {
                    vtx = _edgNext._vtxParent;
                    _edgNext = _edgNext._edgChildNext;
                }
                else
                {
                    vtx = _edgNext._vtxChild;
                    _edgNext = _edgNext._edgParentNext;
                }

                // Arriving back at the starting edge ends the walk, so the ring is visited exactly
                // once.
                if (_edgNext == _edg)
                    _edgNext = null;

                return vtx;
            }

            /// <summary>
            /// Shares the cursor with NextVertex, so calls to the two methods advance the same
            /// position.
            /// </summary>
            public Edge NextEdge()
            {
                Edge edg = _edgNext;

                if (edg != null)
                {
                    _edgNext = _bParents ? _edgNext._edgChildNext : _edgNext._edgParentNext;
                    if (_edgNext == _edg)
                        _edgNext = null;
                }

                return edg;
            }

            /// <summary>
            /// Shows the next edge without advancing the cursor.
            /// </summary>
            public Edge EdgeNext
            {
                get
                {
                    return _edgNext;
                }
            }
            #endregion

        }

        /// <summary>
        /// A type-semantic enumerator pair, for use in 
        /// "Find all Elements of Type..."
        /// </summary>
        /// <typeparam name="TV"></typeparam>
        /// <typeparam name="TE"></typeparam>
        public class RelationEnumerator<TV, TE> : GraphEnum
            where TV : Vertex where TE : Edge
        {
            public RelationEnumerator(Vertex vtx, Dgraph.ERelation erel) :
                base(vtx, erel) { }

            /// <summary>
            /// Skips entries until both the edge is a TE and the vertex is a TV. At the end vtx is
            /// null, and casting null gives a null result.
            /// </summary>
            public TV GetNextVertex()
            {
                Vertex vtx = null;
                Edge edg = null;
                while ((vtx = NextVertex(out edg)) != null)
                {
                    if (edg is TE && vtx is TV)
                    {
                        break;
                    }
                }
                return (TV)vtx;
            }

            /// <summary>
            /// Skips edges that are not TE and returns null once the ring is used up.
            /// </summary>
            public TE GetNextEdge()
            {
                Edge edg = null;

                while ((edg = NextEdge()) != null)
                {
                    if (edg is TE)
                    {
                        break;
                    }
                }
                return (TE)edg;
            }

        }


        /// <summary>
        /// EntityEnumeration: enumerates all the entities that meet type criterion,
        /// without respect for what the graph relationships are.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public class EntityEnumeration<T> : IEnumerable<T>
            where T : Anchor
        {
            Dgraph _dg = null;

            public EntityEnumeration(Dgraph dg)
            {
                _dg = dg;
            }

            /// <summary>
            /// Lazily walks the graph's entity list in link order; adding or removing entities
            /// during the walk changes what it visits next. The next link is read before each
            /// yield, so the caller may dispose the entity it was handed.
            /// </summary>
            public IEnumerator<T> GetEnumerator()
            {
                Anchor ancNext = _dg.BaseAnchor.Next;

                // The loop ends on reaching the base anchor, which closes the ring.
                for (Anchor ancAfter; !ancNext.Base; ancNext = ancAfter)
                {
                    // The as cast is the type filter, so Entities<Vertex>() passes over edges.
                    T t = ancNext as T;
                    ancAfter = ancNext.Next;

                    if (t != null)
                        yield return t;
                }

            }

            System.Collections.IEnumerator
                System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

        }

        public class TopologicalComparer : IComparer<Vertex>
        {

            #region IComparer<Vertex> Members

            /// <summary>
            /// Orders by ascending TopLevel. Example: x at 3 and y at 5 give -2, so x comes first;
            /// an unsorted vertex at -1 comes before every sorted level.
            /// </summary>
            int IComparer<Vertex>.Compare(Vertex x, Vertex y)
            {
                int iret = x.TopLevel - y.TopLevel;

                return iret;
            }

            #endregion
        }


    }
}
