/*
 * Turns an exception into multi-line diagnostic text and searches its InnerException chain. The
 * public ToStringRecursive flattens an AggregateException and passes each inner exception, or the
 * exception itself, to the private overload. That overload appends type and message, source, other
 * readable public properties and stack trace, then recurses into InnerException. Every level
 * appends to one StringBuilder passed down the recursion. FindException and GetLastInnerException
 * walk the same chain without building text.
 */
using System;
using System.Text;
using System.Reflection;

namespace HelperLibrary
{
    public static class ExceptionEx
    {
        public static string ToStringRecursive(this Exception ex)
        {
            StringBuilder msg = new StringBuilder();

            try
            {
                System.AggregateException aggregateException = ex as AggregateException;
                if (aggregateException != null)
                {
                    // Flatten merges nested AggregateExceptions into one list, so each leaf
                    // exception gets its own block.
                    AggregateException aggregateFlatten = aggregateException.Flatten();
                    int index = 0;
                    foreach (Exception inner in aggregateFlatten.InnerExceptions)
                    {
                        // Each block already ends in a newline, so the two extra lines leave two
                        // blank lines between blocks.
                        if (index > 0)
                        {
                            msg.AppendLine();
                            msg.AppendLine();
                        }
                        ToStringRecursive(inner, ref msg);
                        index++;
                    }
                }
                else
                {
                    ToStringRecursive(ex, ref msg);
                }
            }
            catch (Exception)
            {                
            }

            // A failure while writing is swallowed and the text built so far is returned; Trim
            // removes the trailing newline, and a null ex gives an empty string.
            return msg.ToString().Trim();
        }

        /// <summary>
        /// An AggregateException reached here is not flattened; only its InnerException is
        /// followed.
        /// </summary>
        private static void ToStringRecursive(Exception ex, ref StringBuilder result)
        {
            if (ex == null || result == null)
                return;

            result.AppendLine(String.Format("{0}: {1}", ex.GetType(), ex.Message));
            if (ex.Source != null)
                result.AppendLine(String.Format("Source: {0}", ex.Source));

            // Includes properties added by derived exception types as well as inherited ones such
            // as HelpLink, HResult and TargetSite.
            System.Reflection.PropertyInfo[] props = ex.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            if (props != null)
            {
                foreach (System.Reflection.PropertyInfo prop in props)
                {
                    if (!prop.CanRead)
                        continue;

                    // Message and Source are already written and StackTrace and InnerException
                    // follow the loop, while Data is never written; names match ignoring case.
                    if (prop.Name.Equals("Message", StringComparison.CurrentCultureIgnoreCase) ||
                        prop.Name.Equals("Source", StringComparison.CurrentCultureIgnoreCase) ||
                        prop.Name.Equals("InnerException", StringComparison.CurrentCultureIgnoreCase) ||
                        prop.Name.Equals("Data", StringComparison.CurrentCultureIgnoreCase) ||
                        prop.Name.Equals("StackTrace", StringComparison.CurrentCultureIgnoreCase))
                        continue;

                    // A property that throws on read, such as an indexer read with no index
                    // arguments, is skipped by the empty catch.
                    try
                    {
                        object value = prop.GetValue(ex, null);
                        string resultItem = Convert.ToString(value);

                        // A web response contributes its body text instead of its Convert.ToString
                        // value.
                        if (value is System.Net.WebResponse)
                        {
                            System.IO.Stream stream = null;
                            try
                            {
                                stream = ((System.Net.WebResponse)value).GetResponseStream();
                                if (stream != null && stream.CanRead)
                                {
                                    using (System.IO.StreamReader r = new System.IO.StreamReader(stream))
                                    {
                                        resultItem = r.ReadToEnd();
                                    }
                                }
                            }
                            finally
                            {
                                if (stream != null)
                                {
                                    stream.Close();
                                    stream.Dispose();
                                    stream = null;
                                }
                            }
                        }
                        else if (value is System.DirectoryServices.Protocols.SearchResponse)
                        {
                            // A directory search response gets separate lines for its result code
                            // and for any non-empty error message, matched DN and request id;
                            // resultItem is cleared so no generic line follows.
                            result.AppendLine(String.Format("ResultCode: {0}", ((System.DirectoryServices.Protocols.SearchResponse)value).ResultCode));
                            if (!String.IsNullOrEmpty(((System.DirectoryServices.Protocols.SearchResponse)value).ErrorMessage))
                                result.AppendLine(String.Format("ErrorMessage: {0}", ((System.DirectoryServices.Protocols.SearchResponse)value).ErrorMessage));
                            if (!String.IsNullOrEmpty(((System.DirectoryServices.Protocols.SearchResponse)value).MatchedDN))
                                result.AppendLine(String.Format("MatchedDN: {0}", ((System.DirectoryServices.Protocols.SearchResponse)value).MatchedDN));
                            if (!String.IsNullOrEmpty(((System.DirectoryServices.Protocols.SearchResponse)value).RequestId))
                                result.AppendLine(String.Format("RequestId: {0}", ((System.DirectoryServices.Protocols.SearchResponse)value).RequestId));
                            resultItem = null;
                        }

                        // Null or empty values produce no line.
                        if (!String.IsNullOrEmpty(resultItem))
                            result.AppendLine(String.Format("{0}: {1}", prop.Name, resultItem));
                    }
                    catch (Exception)
                    {                        
                    }
                }
            }
            if (ex.StackTrace != null)
                result.AppendLine(String.Format("StackTrace: {0}", ex.StackTrace));

            if (ex.InnerException != null)
            {
                result.AppendLine();
                result.AppendLine("InnerException>>");
                ToStringRecursive(ex.InnerException, ref result);
            }
        }

        /// <summary>
        /// Returns the first exception of the chain, ex itself included, that is a T, or null; it
        /// follows InnerException only, not an AggregateException's InnerExceptions list.
        /// </summary>
        public static Exception FindException<T>(Exception ex)
        {
            while (ex != null)
            {
                if (ex is T)
                    return ex;

                ex = ex.InnerException;
            }

            return null;
        }        

        /// <summary>
        /// Returns the deepest exception of the chain, ex itself when it has no inner exception,
        /// and null for null.
        /// </summary>
        public static Exception GetLastInnerException(Exception ex)
        {
            if (ex == null)
                return null;

            while (ex.InnerException != null)
                ex = ex.InnerException;

            return ex;
        }
    }
}
