using System;

namespace Warehouse.Business.Documents
{
    /// <summary>
    /// How a document member is filled into a print form.
    /// </summary>
    public enum FormMemberType
    {
        /// <summary>
        /// The member's text is put into the form field as it is.
        /// </summary>
        Default
    }

    /// <summary>
    /// Names the print form field a document property or field is shown in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class FormMemberMappingAttribute : Attribute
    {
        public FormMemberMappingAttribute(string memberName, FormMemberType memberType = FormMemberType.Default)
        {
            MemberName = memberName;
            MemberType = memberType;
        }

        public string MemberName { get; }

        public FormMemberType MemberType { get; }
    }
}
