using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using ZenraTra.General;

namespace ZenraTra.Forms {
	/// <summary>Class <c>UpdateBarrier</c> to suspend repaint operations.
	/// </summary>
	public class UpdateBarrier : BracketBarrier {
		/// <summary>Protected constructor.
		/// </summary>
		protected UpdateBarrier() {
		}
		/// <summary>Static member to get UpdateBarrier for TreeView.
		/// </summary>
		/// <param name="t">TreeView on an update thread.</param>
		/// <returns>UpdateBarrier for the specified TreeView.</returns>
		public static UpdateBarrier GetBarrier(TreeView t) {

			// Each barrier binds the control's own BeginUpdate and EndUpdate, so redrawing stays
			// suspended between the two calls.
			UpdateBarrier ub = new UpdateBarrier();

			ub.dbu = new BracketBarrier.DlgBegin(t.BeginUpdate);
			ub.deu = new BracketBarrier.DlgEnd(t.EndUpdate);

			return ub;
		}
		/// <summary>Static member to get UpdateBarrier for ListView.
		/// </summary>
		/// <param name="t">ListView on an update thread.</param>
		/// <returns>UpdateBarrier for the specified ListView.</returns>
		public static UpdateBarrier GetBarrier(ListView t) {

			UpdateBarrier ub = new UpdateBarrier();

			ub.dbu = new BracketBarrier.DlgBegin(t.BeginUpdate);
			ub.deu = new BracketBarrier.DlgEnd(t.EndUpdate);

			return ub;
		}
		/// <summary>Static member to get UpdateBarrier for ComboBox.
		/// </summary>
		/// <param name="t">ComboBox on an update thread.</param>
		/// <returns>UpdateBarrier for the specified ComboBox.</returns>
		public static UpdateBarrier GetBarrier(ComboBox t) {

			UpdateBarrier ub = new UpdateBarrier();

			ub.dbu = new BracketBarrier.DlgBegin(t.BeginUpdate);
			ub.deu = new BracketBarrier.DlgEnd(t.EndUpdate);

			return ub;
		}
		/// <summary>Static member to get UpdateBarrier for ListBox.
		/// </summary>
		/// <param name="t">ListBox on an update thread.</param>
		/// <returns>UpdateBarrier for the specified ListBox.</returns>
		public static UpdateBarrier GetBarrier(ListBox t) {

			UpdateBarrier ub = new UpdateBarrier();

			ub.dbu = new BracketBarrier.DlgBegin(t.BeginUpdate);
			ub.deu = new BracketBarrier.DlgEnd(t.EndUpdate);

			return ub;
		}
	} //class UpdateBarrier
	//##########################################################################
    /// <summary>Class <c>NodeWalk</c> to hold TreeNode walk status.
	/// </summary>
    public class NodeWalk { //class NodeWalk
    	/// <summary>TreeNode walker.
    	/// </summary>
		public TreeNode tnd = null;
		/// <summary>Visited flag.
		/// </summary>
		public bool bVisited = false;

		/// <summary>Constructor with TreeNode argument used for TreeView walker.
		/// </summary>
		/// <param name="tnd">TreeNode.</param>
		public NodeWalk(TreeNode tnd) {

			this.tnd = tnd;
		}
		/// <summary>Property to returm <c>TreeNode</c>.
		/// </summary>
		/// <returns>TreeNode.</returns>
		public TreeNode Node {
			get {
				return tnd;
			}
		}
		/// <summary>Property to set and returm <c>Visited</c> flag.
		/// </summary>
		/// <returns>Visited flag.</returns>
		public bool Visited {
			get {
				return bVisited;
			}
			set {
				bVisited = value;
			}
		}
		/// <see cref="Object.ToString"/>.
		/// <returns>String representation.</returns>
		public override string ToString() {

			return string.Format("{0} ({1})", tnd.ToString(),
				bVisited ? "Visited" : "Unvisited");
		}
	} //class NodeWalk
	//##########################################################################
    /// <summary>Class <c>NodeStack</c> to TreeNode stack for non recursive
    /// TreeWiew traversal.
	/// </summary>
    public class NodeStack : Stack<NodeWalk> { //class NodeStack
		/// <summary>Starting node.
		/// </summary>
		protected TreeNode tndStart = null;

		/// <summary>Constructor with TreeNode argument used for TreeView walker.
		/// </summary>
		/// <param name="tnd">TreeNode.</param>
		/// <exception cref="System.ApplicationException">Fatal</exception>
		public NodeStack (TreeNode tnd) {
			
			if (tnd == null)
				throw new ApplicationException("invalid tree node in NodeStack");

			tndStart = tnd;
		
			// The chain is gathered from the start node up to the root and then reversed, so the
			// root sits at the bottom and the start node on top. For a start node two levels deep,
			// the stack holds root, child, start, with start on top.
			Stack<TreeNode> stk = new Stack<TreeNode>();
			for (; tnd != null; tnd = tnd.Parent) {
				stk.Push(tnd);
			}
			while (stk.Count > 0) {
				Push(stk.Pop());
			}
		}

		/// <summary>Push TreeNode on to stack
		/// </summary>
		/// <param name="tnd">TreeNode.</param>
		protected void Push(TreeNode tnd) {
			
			base.Push(new NodeWalk(tnd));
		}
		/// <see cref="Object.ToString"/>.
		/// <returns>String representation.</returns>
		public override string ToString() {

			StringBuilder sb = new StringBuilder();
			NodeWalk[] ndw = ToArray();
			// ToArray lists entries in pop order, so at most the four topmost entries are shown,
			// starting with the current node.
			for (int i = 0; i < ndw.Length && i < 4; i++) {
				sb.Append(ndw[i].ToString());
				sb.Append(';');
			}
			return sb.ToString();
		}
		/// <summary>Method to extract <c>CheckState</c> from TreeNode.
		/// This method supports three CheckState enum values; Checked, Indeterminate
		/// and Unchecked. Indeterminate is treated as Unchecked for termination
		/// purposes.
		/// </summary>
		/// <param name="tnd"><c>TreeNode</c>to examine.</param>
		/// <returns><c>CheckState</c>.</returns>
        public virtual CheckState ExtractCheck(TreeNode tnd) {

			return tnd.Checked ? CheckState.Checked : CheckState.Unchecked;
		}
		/// <summary>Method to find TreeNode with specified CheckState forward or backward from current.
		/// </summary>
		/// <param name="ckst">Required <c>CheckState</c>.</param>
		/// <param name="bForward">True if forward.</param>
		/// <returns>TreeNode switched to, null if exhausted.</returns>
		public TreeNode Next(CheckState ckst, bool bForward) {

			TreeNode tnd = null;

			while (tnd == null && Count > 0) {

				NodeWalk ndw = Peek();

				CheckState ckc = ExtractCheck(ndw.Node);

				// The start node itself is never returned, so repeated calls move away from it.
				// Indeterminate in ckst matches any node, whatever its check state.
				if (ndw.Node != tndStart &&
					(ckst == CheckState.Indeterminate || ckst == ckc)) {

					tnd = ndw.Node;

					break;
				}

				TreeNode tndNext = null;

				// Each entry descends into its children only once; when the walk later returns to
				// this entry, it moves on to a sibling instead.
				if (!ndw.Visited) {

					ndw.Visited = true;

					if (ndw.Node.Nodes.Count > 0) {

						// Forward order enters the first child and backward order enters the last,
						// so both directions walk the tree in mirrored pre-order.
						int i = bForward ? 0 : ndw.Node.Nodes.Count - 1;
						tndNext = ndw.Node.Nodes[i];
					}
				}
				
				if (tndNext != null) {

					Push(tndNext);

					continue;
				}
				
				TreeNode tndSibling = null;

				// A level with no further sibling is popped and its parent tried next; once the
				// stack is empty the walk is exhausted and null is returned.
				while (tndSibling == null) {

					tndSibling = bForward ? ndw.Node.NextNode : ndw.Node.PrevNode;

					if (tndSibling == null) {

						Pop();

						if (Count == 0)
							break;

						ndw = Peek();
					}
				}
				if (tndSibling == null)
					break;
				
				// The sibling replaces the current entry at the same depth, so the stack keeps
				// holding the path from the root to the current node.
				Pop();

				Push(tndSibling);
			}
			return tnd;
		}
    } //class NodeStack
	//##########################################################################
	/// <summary>Utility class to walk TreeNodes.
	/// </summary>
	public class TreeViewWalker { //class TreeWalker

		/// <summary>Method to extract <c>CheckState</c> from TreeNode.
		/// This method supports three CheckState enum values; Checked, Indeterminate
		/// and Unchecked. Indeterminate is treated as Unchecked for termination
		/// purposes.
		/// </summary>
		/// <param name="tnd"><c>TreeNode</c>to examine.</param>
		/// <returns><c>CheckState</c>.</returns>
        public virtual CheckState ExtractCheck(TreeNode tnd) {

			return tnd.Checked ? CheckState.Checked : CheckState.Unchecked;
		}		
    /// <summary>Method to Move to forward or backward to a TreeNode with required check state.
    /// </summary>
    /// <param name="tndStart">Starting <c>TreeNode</c>.</param>
    /// <param name="ckst"><c>CheckState</c>.</param>
    /// <param name="bForward">True if forward.</param>
		/// <returns>TreeNode without req check or null.</returns>
    public TreeNode Next(TreeNode tndStart, CheckState ckst, bool bForward) {

			// Both directions search outward from tndStart, exclude tndStart itself, and return
			// null when the tree runs out.
			return bForward ? next(tndStart,ckst) : prev(tndStart,ckst);
		}
		private TreeNode next(TreeNode tndStart, CheckState ckst) {

			TreeNode tndNext = null;
			TreeNode tnd = tndStart;
			// True after climbing to a parent whose subtree is already done, so that parent is
			// neither matched again nor re-entered; only its next sibling is tried.
			bool bGoingUp = false;

			while (tndNext == null && tnd != null) {

				// The start node is skipped, and Indeterminate matches any check state.
				if (tnd != tndStart && !bGoingUp &&
					(ckst == CheckState.Indeterminate || ckst == ExtractCheck(tnd))) {


					tndNext = tnd;

					break;
				}

				if (tnd.Nodes.Count > 0 && !bGoingUp) {

					tnd = tnd.Nodes[0];

					continue;
				}

				bGoingUp = false;

				// With no next sibling the walk climbs one level; leaving the root yields a null
				// parent, which ends the loop with null.
				if (tnd.NextNode == null) {

					bGoingUp = true;

					tnd = tnd.Parent;
				}
				else {

					tnd = tnd.NextNode;
				}
			}
			return tndNext;
		}
		private TreeNode prev(TreeNode tndStart, CheckState ckst) {

			TreeNode tndPrev = null;
			TreeNode tnd = tndStart;
		
			while (tndPrev == null && tnd != null) {

				// The start node is skipped, and Indeterminate matches any check state.
				if (tnd != tndStart &&
					(ckst == CheckState.Indeterminate || ckst == ExtractCheck(tnd))) {

					tndPrev = tnd;

					break;
				}
				// In reverse pre-order, a parent comes straight after its first child, so climbing
				// to the parent is the next step.
				if (tnd.PrevNode == null) {

					tnd = tnd.Parent;
				}
				else {

					// The previous sibling's deepest last descendant is the node that precedes
					// this one in pre-order, so the walk descends through last children until it
					// reaches a leaf.
					tnd = tnd.PrevNode;
				
					while (tnd.Nodes.Count > 0) {

						tnd = tnd.Nodes[tnd.Nodes.Count - 1];
			}
		}
	}
			return tndPrev;
		}
	} //class TreeViewWalker
}
