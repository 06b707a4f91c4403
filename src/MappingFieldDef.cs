/*
 * Holds one mapping field definition: a key, a display caption and whether the field is required,
 * all settable after construction.
 */
using System;

namespace PeldeVex
{
    public class MappingFieldDef
    {
        public MappingFieldDef(String key, String caption, Boolean required)
        {
            Key = key;
            Caption = caption;
            Required = required;
        }

        public String Key { get; set; }
        public String Caption { get; set; }
        public Boolean Required { get; set; }
    }
}
