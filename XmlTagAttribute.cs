/*
 * Attribute that attaches a settable name string to what it marks.
 */
using System;

namespace bravoRix
{
  public class XmlTagAttribute : Attribute
  {
    public XmlTagAttribute(string name)
    {
      Name = name;
    }

    public String Name { get; set; }
  }
}
