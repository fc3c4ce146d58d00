/*
 * Declares event reporting, by name alone or with string key-value parameters.
 */
using System.Collections.Generic;

namespace Tencent.GDT
{
  internal interface IDataDetector
  {
    void Report(string eventName);

    void Report(string eventName, Dictionary<string, string> param);
  }
}
