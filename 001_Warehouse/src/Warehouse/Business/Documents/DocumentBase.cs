using System;
using System.Collections.Generic;
using System.Reflection;

namespace Warehouse.Business.Documents
{
    /// <summary>
    /// A printable document: its members marked with FormMemberMapping are the values of the
    /// named fields of its print form (FormName).
    /// </summary>
    public abstract class DocumentBase : ICloneable
    {
        private DateTime date = BusinessDomain.Today;

        /// <summary>
        /// The title of the document.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// The name of the print form the document is printed with.
        /// </summary>
        public abstract string FormName { get; }

        /// <summary>
        /// The file name pattern a saved copy of the document gets.
        /// </summary>
        public virtual string DefaultFileFormat
        {
            get { return Name; }
        }

        /// <summary>
        /// Whether the user may be asked before the document is printed.
        /// </summary>
        public virtual bool CanAskUserBeforePrint
        {
            get { return true; }
        }

        public virtual DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        /// <summary>
        /// The language code the document is printed in (null: the program's language).
        /// </summary>
        public string Localization { get; set; }

        public virtual object Clone ()
        {
            return MemberwiseClone ();
        }
    }
}
