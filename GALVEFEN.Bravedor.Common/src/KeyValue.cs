/*
 * Holds one settable name/value pair; the nested subclasses fix the name to the User-Agent or
 * Content-Type header name, and ContentType also offers ready JSON and form instances.
 */
using System;
using Newtonsoft.Json;

namespace GALVEFEN.Bravedor.Common
{
    public class KeyValue
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public class UserAgent : KeyValue
        {
            public UserAgent(string agent)
            {
                Name = "User-Agent";
                Value = agent;
            }
        }
        public class ContentType : KeyValue
        {
            public ContentType(string type)
            {
                Name = "Content-Type";
                Value = type;
            }

            /// <summary>
            /// These static instances are shared by every caller, and their Value stays publicly
            /// settable.
            /// </summary>
            public static ContentType Json = new ContentType("application/json");
            public static ContentType Form = new ContentType("application/x-www-form-urlencoded");
        }
    }
}
