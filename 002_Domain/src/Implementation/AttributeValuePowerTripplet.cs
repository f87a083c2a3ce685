/*
 * Holds one record pairing an attribute, its integer index, a string value and a double
 * discriminating power, through plain get/set properties with no validation or computation.
 */
using System;
using Domain.DTO;

namespace Domain.Implementation
{
    public class AttributeValuePowerTripplet
    {
        private AttributeType attribute;
        private int attributeIndex;
        private string value;
        private double discriminatingPower;

        public AttributeType Attribute
        {
            get { return attribute; }
            set { attribute = value; }
        }

        public int AttributeIndex
        {
            get { return attributeIndex; }
            set { attributeIndex = value; }
        }

        public string Value
        {
            get { return value; }
            // The field shares its name with the setter's implicit parameter, so this. is
            // required; a bare value = value would assign the parameter to itself and leave the
            // field unchanged.
            set { this.value = value; }
        }

        public double DiscriminatingPower
        {
            get { return discriminatingPower; }
            set { discriminatingPower = value; }
        }
    }
}
