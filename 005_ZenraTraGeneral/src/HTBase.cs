namespace ZenraTra.General
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Tree node that owns a list of children. Enumerating a node yields only its direct children;
    /// the methods below walk deeper.
    /// </summary>
    public class HTBase : IEnumerable<HTBase>, IComparable<HTBase>
    {
        // ------------------------------------------------------
        // ------ An interface for Enumerable functions and tests ------ //
        // ---------- P = Parent, C = Child ---------- //

        // ------------------------------------------------------
        private List<HTBase> lstChildren = new List<HTBase>();

        // ------------------------------------------------------
        public List<HTBase> Children => lstChildren;

        // ------------------------------------------------------
        public int ChildCount => lstChildren.Count;

        // ------------------------------------------------------
        // ------- Clone the pure part of the derived object
        // ------- but copy the address of any children
        public virtual HTSub Clone<HTSub>(bool bDeep) where HTSub : HTBase
        {
            // MemberwiseClone shares the child list, so a shallow clone adding a child also
            // changes the original.
            HTSub htNew = (HTSub)this.MemberwiseClone();

            if (bDeep)
            {
                // A deep clone needs its own list, or the cloned children would be added into the
                // original's list.
                htNew.lstChildren = new List<HTBase>();

                // ------------ Clone the pure part of each child object, copy the children references, too, etc.
                foreach (HTBase c in this.Children)
                {
                    // Every descendant must be of type HTSub, or this cast throws
                    // InvalidCastException.
                    HTSub htChild = (HTSub)c;
                    HTSub htClonedChild = htChild.Clone<HTSub>(bDeep);
                    // Add is virtual, so overrides in derived classes also run for cloned
                    // children.
                    htNew.Add(htClonedChild);
                }
            }

            return htNew;
        }

        // ------------------------------------------------------
        public virtual void Add(HTBase ht)
        {
            // No checks are made here for duplicates, cycles or null children.
            this.Children.Add(ht);
        }

        // ------------------------------------------------------
        public void SetChildren<S>(IEnumerable<S> ienumChildren) where S : HTBase
        {
            // ----------- Clear out and add (copy) a new set of children
            this.Children.Clear();

            // Passing this node's own Children enumerates a list that was just cleared, so the
            // node ends up with no children.
            foreach (S child in ienumChildren)
            {
                this.Add(child);
            }
        }

        // ------------------------------------------------------
        // Enumerates the HT children and casts them to the given type
        public IEnumerable<T> EnumerateAs<T>() where T : HTBase
        {
            foreach (HTBase htb in this)
            {
                // Only direct children are visited, and those not of type T are skipped instead of
                // failing.
                T tht = htb as T;
                if (tht == null) continue;

                yield return tht;
            }
        }

        // ------------------------------------------------------
        // Enumerates the HT children and all their children, eventually
        // fully enumerating the whole tree
        // NOTE this function returns a complete list of children
        // ... HT's do not have expandable child nodes, so there are no
        // ... empty tree nodes that require expansion on user action.
        public IEnumerable<HTBase> EnumerateFully()
        {
            // An explicit stack instead of recursion avoids deep call chains. Each entry keeps its
            // own child index.
            Stack<ParentIndexer> stkParents = new Stack<ParentIndexer>();
            stkParents.Push(new ParentIndexer(this));

            while (stkParents.Count > 0)
            {
                // --------- Get the top entry
                ParentIndexer eidx = stkParents.Peek();

                // -------- Get the children; ignore null, since this is the top node only
                if (eidx.Parent.Children != null && eidx.ChildIndex < eidx.Parent.Children.Count)
                {
                    // ---------- Looks like we will return to here with the next element popped to the top of the stack
                    stkParents.Push(new ParentIndexer(eidx.Parent.Children[eidx.ChildIndex++]));
                }
                else
                {
                    // Post-order: every child comes before its parent and the root comes last. For
                    // root R with children A and B, the order is A, B, R. A cycle would never end.
                    yield return eidx.Parent;
                    stkParents.Pop();
                }
            }
        }

        // ------------------------------------------------------
        public ParentIndexerList BeginParentEnumeration()
        {
            // The list starts with only the root. Each Continue call pushes the next unvisited
            // child, which makes a resumable pre-order walk.
            ParentIndexerList lstParents = new ParentIndexerList();
            lstParents.Add(new ParentIndexer(this));
            return lstParents;
        }

        // ------------------------------------------------------
        public static ParentIndexerList ContinueParentEnumeration(ParentIndexerList lstParents)
        {
            // ------------------ Keep looking up the tree until exhausted
            while (lstParents.Count > 0)
            {
                // --------- Get the top entry
                ParentIndexer eidexCurrent = lstParents.GetLast();

                // -------- Advance to the valid child if such exists
                if (eidexCurrent.Parent.Children != null && eidexCurrent.ChildIndex < eidexCurrent.Parent.Children.Count)
                {
                    // ---------- Looks like we will return to here with the next element popped to the top of the stack
                    lstParents.Add(new ParentIndexer(eidexCurrent.Parent.Children[eidexCurrent.ChildIndex++]));
                    // The returned list is the same object that was passed in, now ending with the
                    // newly reached node. Its Parent values run from the root down to that node.
                    return lstParents;
                }

                // -------------------- No children, ascend
                lstParents.RemoveLast();
            }

            // Null marks the end of the walk, and by then the list has been emptied.
            return null;
        }

        // ------------------------------------------------------
        // ------- This is what root ancestry looks like in a parents-only tree --------
        // -------                           (root)                        -------
        // -------                             |                           -------
        // -------                           parent                        -------
        // -------                             |                           -------
        //           (current)
        public IEnumerable<List<HTSub>> EnumerateParentally<HTSub>() where HTSub : HTBase
        {
            // ------------ This is a container of those node parents to the original through the root
            List<HTSub> lhtsParents = new List<HTSub> { };

            // ---------------------------------------
            if (!(this is HTSub htsThis)) throw new ApplicationException("unexpected type in HTBase.EnumerateParentally");
            else lhtsParents.Add(htsThis);

            // ----------- Call a helper, which uses 'yield return' with back referencing to recursively enumerate
            return enumerateParentallyHelper(lhtsParents);
        }

        // ------------------------------------------------------
        // ------- This is what root ancestry looks like in a parents-only tree --------
        // -------                           (root)                        -------
        // -------                             |                           -------
        // -------                           parent                        -------
        // -------                             |                           -------
        //           (current)
        private static IEnumerable<List<HTSub>> enumerateParentallyHelper<HTSub>(List<HTSub> lhts) where HTSub : HTBase
        {
            // ------------ always return the current parentage list
            yield return lhts;

            // ------------ Copy the next node -- assume there's only one on entry
            HTSub htNext = lhts.Last((HTSub e) => true);

            // ------------ Descend the node's children
            foreach (HTBase htChild in htNext.Children)
            {
                // ----------------------------- Copy the next node
                HTSub htsNext = (HTSub)htChild;

                // --------- Copy the original list and Add the current child
                List<HTSub> lhtsNext = new List<HTSub>(lhts);
                // Each path is its own copy, so callers may keep the yielded lists without later
                // steps changing them.
                lhtsNext.Add(htsNext);

                // Nested iterators make each deeper level add a layer of forwarding. This is
                // pre-order, yielding root-to-node paths starting with the path [root].
                foreach (List<HTSub> lhtsChild in enumerateParentallyHelper(lhtsNext))
                {
                    yield return lhtsChild;
                }
            }

            yield break;
        }

        // ------------------------------------------------------
        // ---------- The idea of this static utility is to accept a base node (HTBase) to look for - being a target of course
        // ---------- and the second argument is a function that accepts a list of HTSub derived nodes corresponding to the path
        // ---------- includeing the first HTBase and normally the last node.
        public static List<HTSub> SearchParentally<HTSub>(HTSub htsBase, Func<List<HTSub>, bool> funcMatch) where HTSub : HTBase 
        {
            // -------------- Run through the parentage path into each child
            foreach (List<HTSub> lParents in htsBase.EnumerateParentally<HTSub>())
            {
                // The first path accepted by the predicate is returned; null means no path
                // matched.
                if (funcMatch(lParents)) return lParents;
            }

            return null;
        }

        // ------------------------------------------------------
        public class ParentIndexer
        {
            //----- Associate the child index with the parent to make enumeration methods, thread-safe if really needed
            public HTBase Parent { get; internal set; }
            public int ChildIndex { get; internal set; }

            // ------------------------------------------------------
            public ParentIndexer(HTBase htParent)
            {
                this.Parent = htParent;
                this.ChildIndex = 0;
            }
        } // end of class ParentIndexer

        // ------- This solves a namespace problem using Last()
        public class ParentIndexerList : List<HTBase.ParentIndexer>
        {
            /// <summary>
            /// Copies out the Parent nodes in list order, giving the root-to-current chain.
            /// </summary>
            public List<HTBase> ToList()
            {
                List<HTBase> lstOut = new List<HTBase>();

                this.ForEach(pi => lstOut.Add(pi.Parent));

                return lstOut;
            }
        }

        // ------------------------------------------------------
        // -------------- Derived classes must override this to be comparable
        public virtual int Compare(HTBase htOther)
        {
            // Sorting HTBase collections throws unless a derived class overrides this.
            throw new NotSupportedException();
        }

        // ------------------------------------------------------
        // -------------- System enumeration implementations
        IEnumerator<HTBase> IEnumerable<HTBase>.GetEnumerator()
        {
            return Children.GetEnumerator();
        }

        // -------------- This is an interface based enumeration
        IEnumerator IEnumerable.GetEnumerator()
        {
            return Children.GetEnumerator();
        }

        // ------------------------------------------------------
        // -------------- System comparison
        int IComparable<HTBase>.CompareTo(HTBase other)
        {
            return Compare(other);
        }
    } // end of class HTBase
} // end of namespace
