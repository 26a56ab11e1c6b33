/*
 * Declares lookup of an untyped value by a member name string.
 */
using System;

namespace Common
{
  public interface IExpiredValue
  {
    Object getValue(string member);
  }

}
