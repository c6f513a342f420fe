using System;
using System.Collections.Generic;
using System.Linq;

namespace TabbedDataHandler
{
    public class Transformer
    {
        /// <summary>
        /// this class describes how to transform one TabbedData schema to another, and performs the necessary conversion.
        /// It is just a collection of fieldpairs, which describe the input and output.
        /// </summary>
        public class Map : List<FieldPair> 
        {
            public Map() { }

            public void Sort() 
            {
                PairComparer cOutput = new PairComparer();
                base.Sort(cOutput);
            }

            /// <summary>
            /// given an input dataset, generate a transformed output.
            /// </summary>
            public TabbedData Transform( TabbedData tbdInput )
            {
                // Sorts the map in place by output index, so the output columns are added in that
                // order.
                Sort();

                TabbedData tbdOutput = new TabbedData();
                foreach (FieldPair tfPair in this)
                {
                    tbdOutput.Fields.Add(new TabbedField(tfPair.Output));
                }

                foreach( DataList dlRow in tbdInput.Data)
                {
                    // Each output row gets one slot per pair; a Void pair leaves its slot unset.
                    DataList dlOut = new DataList(this.Count);

                    // for each pair, we need to copy the input, construct if required and store at output
                    // this could be optimized to avoid a lot of garbage collection.
                    // All we really need to compute is the required output strings.
                    foreach( FieldPair tfPair in this)
                    {
                        if (tfPair.TransformType == FieldPair.EXformType.Void) continue;

                        string sItem = tfPair.Render(dlRow);
                        // Writes to the slot numbered by the output field's Index, so output
                        // indexes must fall in 0 to Count-1.
                        dlOut[tfPair.Output.Index] = sItem;
                    }
                    tbdOutput.Data.Add(dlOut);
                }
                return tbdOutput;
            }

            /// <summary>
            /// orders the field pairs by the index of their output field.
            /// </summary>
            protected class PairComparer : IComparer<FieldPair>
            {
                public PairComparer() : base() {  }

                /// <summary>
                /// Orders by subtraction of output indexes; pairs with equal indexes keep no
                /// defined order, because List.Sort is not stable.
                /// </summary>
                int IComparer<FieldPair>.Compare (FieldPair x, FieldPair y) => x.Output.Index - y.Output.Index;
            }
        }

        /// <summary>
        /// this is the primary classs used to describe how to transform one TabbedData record into another.
        /// Each instance says what to do to 1 output column. The complete map then specifies the conversion.
        /// </summary>
        public class FieldPair
        {
            public enum EXformType { Void = 0, Copy, Concatenate, StaticText, FormatString };

            public EXformType TransformType { get; private set; }

            public TabbedField Output { get; private set; }
            public TabbedField Input { get; private set; }
            public TabbedField SecondaryInput { get; private set; }

            public string StaticText { get; private set; }

            public FieldPair( TabbedField tfOutput )
            {
                SecondaryInput = Input = null;
                StaticText = null;
                TransformType = EXformType.Void;

                if (null == tfOutput)
                    throw new NullReferenceException("FieldPair: output field required");
                // The output field is copied, so later changes to the caller's field do not affect
                // this pair.
                Output = new TabbedField(tfOutput);
            }

            public FieldPair(TabbedField tfOutput, TabbedField tfInput) : this(tfOutput)
            {
                TransformType = EXformType.Copy;
                if (null == tfInput)
                    throw new NullReferenceException("FieldPair: input field required");
                Input = new TabbedField(tfInput);
            }

            public FieldPair(TabbedField tfOutput, TabbedField tfInput, TabbedField tfSecond) : this(tfOutput)
            {
                TransformType  = EXformType.Concatenate;
                if (null == tfInput || null == tfSecond)
                    throw new NullReferenceException("FieldPair: both fields required for concat");
                Input = new TabbedField(tfInput);
                SecondaryInput = new TabbedField(tfSecond);
            }

            public FieldPair( TabbedField tfOutput, string sText, EXformType exftyp = EXformType.StaticText ) : this(tfOutput)
            {
                TransformType = exftyp; // normally StaticText
                // Makes another copy of the output field; the base constructor has already made
                // one.
                Output = new TabbedField(tfOutput);
                StaticText = sText;
            }

            public string Render(DataList dlInput)
            {
                string sOut = null;
                switch(TransformType)
                {
                    case EXformType.Copy:
                        sOut = dlInput[Input.Index];
                        break;

                    case EXformType.Concatenate:
                        sOut = dlInput[Input.Index];
                        if (SecondaryInput != null)
                            sOut = sOut + " " + dlInput[SecondaryInput.Index];
                        break;

                    case EXformType.StaticText:
                        sOut = StaticText;
                        break;

                    case EXformType.FormatString:
                        sOut = RenderFormat(dlInput);
                        break;
                       
                    default:
                        // A Void pair throws here; Transform skips Void pairs before calling
                        // Render.
                        throw new InvalidOperationException("FieldPair: invalid transform requested");
                }
                return sOut;
            }

            private string RenderFormat(DataList dlInput)
            {
                string sOut = string.Empty;
                try
                {
                    object[] oArray = dlInput.ToArray();
                    // The format indexes the whole input row in its original column order, e.g.
                    // "{1}-{0}" on row a, b gives "b-a".
                    sOut = string.Format(StaticText, oArray); // sourse has original order of columns
                }
                catch(Exception e)
                {
                    // A bad format or a too-high index puts the exception message in the cell
                    // instead of throwing.
                    sOut = e.Message;
                }
                return sOut;
            }

            public override string ToString()
            {
                string sItem = null;
                switch (TransformType)
                {
                    case EXformType.Copy:
                        sItem = string.Format("'{0}'", Input.Name );
                        break;
                    case EXformType.StaticText:
                    case EXformType.FormatString:
                        sItem = string.Format("\"{0}\"", StaticText );
                        break;
                    case EXformType.Concatenate:
                        sItem = string.Format("'{0}' + '{1}'", Input.Name, SecondaryInput.Name);
                        break;
                }
                return string.Format("{0} <- {1}", Output.Name, sItem);
            }
        }
    }
}
