/*
 * Marker and value attributes that annotate classes and properties with table, column, key, index,
 * length, collation and null rules for data mapping. Each one only stores what its constructor or
 * setters receive, and nothing in this code reads them back. The table, column, max-length and
 * collation attributes require their value in the constructor, while the key, auto-increment,
 * ignore and not-null attributes are bare markers.
 */
using System;
using System.Linq.Expressions;

namespace GALVEFEN.MobileFramework.Data
{
    // -- ATTRIBUTES --

    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public string Name { get; set; }

        public TableAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public string Name { get; set; }

        public ColumnAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AutoIncrementAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class IndexedAttribute : Attribute
    {
        public string Name { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// Virtual so that a derived attribute can fix the value regardless of what a caller
        /// assigns.
        /// </summary>
        public virtual bool Unique { get; set; }
        
        public IndexedAttribute()
        {
        }
        
        /// <summary>
        /// Sets the index name and order together; the parameterless constructor leaves Name null
        /// and Order at zero.
        /// </summary>
        public IndexedAttribute(string name, int order)
        {
            Name = name;
            Order = order;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class UniqueAttribute : IndexedAttribute
    {
        /// <summary>
        /// Always reports true, so any Unique attribute counts as a unique index even if code sets
        /// Unique to false.
        /// </summary>
        public override bool Unique
        {
            get { return true; }
            // Assignments are discarded, keeping the getter's fixed value.
            set { }
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class MaxLengthAttribute : Attribute
    {
        /// <summary>
        /// Private setter means the length can only come from the attribute argument, for example a
        /// value of 50 from MaxLength(50).
        /// </summary>
        public int Value { get; private set; }

        public MaxLengthAttribute(int length)
        {
            Value = length;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class CollationAttribute : Attribute
    {
        public string Value { get; private set; }

        public CollationAttribute(string collation)
        {
            Value = collation;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class NotNullAttribute : Attribute
    {
    }
}
