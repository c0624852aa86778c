/*
 * Keeps one process-wide list of ErrorMessage entries, each tying an integer code to a name and
 * per-culture format text, and turns a code into a formatted message. Init() and Init(string)
 * clear the list and register built-in defaults through Set(string, int), while Init(XElement)
 * clears it and loads codes, names and texts from String elements. Set(int, ...) adds an entry or
 * merges culture text into the one entry holding that code. Get, GetFriendlyName and
 * ErrorMessageCodesAreUnique only read the list, and Get throws for every code until an Init
 * method or a Set has registered it.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using System.Linq;
using LANRITRO.Configuration.Attributes;

namespace LANRITRO.Configuration.Error
{
    /// <summary>
    /// Global table of coded error messages. The public int fields are only tagged with names here;
    /// their values stay 0 unless assigned elsewhere.
    /// </summary>
    public static class ErrorMessages
    {
        /// <summary>
        /// Used here only to report a null XElement in Init(XElement) and each duplicate code found
        /// by ErrorMessageCodesAreUnique.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ErrorMessages));
        /// <summary>
        /// Each of the 22 attribute names below matches a name that Init() registers, this one with
        /// code 0x20000102, but no code in this class copies a registered code into its field.
        /// </summary>
        [FriendlyName(@"ObjectIsClosingDataOutQueueIsNotEmpty")]
        public static int ObjectIsClosingDataOutQueueIsNotEmpty;

        [FriendlyName(@"InitFailed")]
        public static int InitFailed;

        [FriendlyName(@"ProtocolAj71CheckCommand")]
        public static int ProtocolAj71CheckCommand;

        [FriendlyName(@"ProtocolAj71CounterMismatch")]
        public static int ProtocolAj71CounterMismatch;

        [FriendlyName(@"ProtocolXModemAlreadyTransmitting")]
        public static int ProtocolXModemAlreadyTransmitting;

        [FriendlyName(@"ProtocolXModemNothingToCancel")]
        public static int ProtocolXModemNothingToCancel;

        [FriendlyName(@"TransferTypeUnknown")]
        public static int TransferTypeUnknown;

        [FriendlyName(@"RetriesLimitExceeded")]
        public static int RetriesLimitExceeded;

        /// <summary>
        /// Init() pairs this name with 0x20000201; that pairing lives only in the list, not in this
        /// field.
        /// </summary>
        [FriendlyName(@"Timeout")]
        public static int Timeout;

        [FriendlyName(@"TimeoutProcessing")]
        public static int TimeoutProcessing;

        [FriendlyName(@"InsufficientParameter")]
        public static int InsufficientParameter;

        [FriendlyName(@"InputFileError")]
        public static int InputFileError;

        [FriendlyName(@"InputFileReadError")]
        public static int InputFileReadError;

        [FriendlyName(@"OutputFileWriteError")]
        public static int OutputFileWriteError;

        [FriendlyName(@"BinaryReadContentError")]
        public static int BinaryReadContentError;

        [FriendlyName(@"BinaryReadError")]
        public static int BinaryReadError;

        [FriendlyName(@"XMLWriteError")]
        public static int XMLWriteError;

        [FriendlyName(@"ApplicationMutexError")]
        public static int ApplicationMutexError;

        [FriendlyName(@"DomainConstraintViolation")]
        public static int DomainConstraintViolation;

        [FriendlyName(@"ClrVersionMajorViolation")]
        public static int ClrVersionMajorViolation;

        [FriendlyName(@"ApplicationInitializationError")]
        public static int ApplicationInitializationError;

        [FriendlyName(@"IllegalFileName")]
        public static int IllegalFileName;

        /// <summary>
        /// Registers a default whose text equals the name under the current culture. It fails if
        /// the name or code already matches more than one entry, or exactly one of them matches.
        /// </summary>
        public static bool Set(string friendlyName, int code)
        {
            // Worked cases after Init(): Set("Timeout", 0x20000201) finds one entry by name and
            // the same one by code and returns true with no change; Set("Timeout", 0x20000299)
            // finds the name but not the code and returns false; Set("Other", 0x20000299) finds
            // neither and adds an entry.
            bool success = true;

            Predicate<ErrorMessage> hasName = delegate (ErrorMessage p)
            {
                // Equals is called on the stored name, so an entry whose FriendlyName is null,
                // which Set(int, ...) can create, makes the whole call throw
                // NullReferenceException.
                return p.FriendlyName.Equals(friendlyName);
            };

            Predicate<ErrorMessage> hasCode = delegate (ErrorMessage p)
            {
                return p.Code == code;
            };

            List<ErrorMessage> sameName = ErrorMessages.listErrorMessages.FindAll(hasName);
            List<ErrorMessage> sameCode = ErrorMessages.listErrorMessages.FindAll(hasCode);

            if (sameName.Count > 1 || sameCode.Count > 1)
            {
                success = false;
            }
            else
            {
                if ((sameName.Count == 0 && sameCode.Count == 0) && success)
                {
                    ErrorMessage errorMessage = new ErrorMessage();

                    // The new entry keeps the name as its only text, stored under the culture
                    // current at this call with zero parameters, so a later Set(int, ...) for the
                    // same code can still raise the parameter count from 0.
                    if (errorMessage.Set(code, friendlyName, CultureInfo.CurrentCulture.Name, friendlyName, 0))
                    {
                        ErrorMessages.listErrorMessages.Add(errorMessage);
                    }
                    else
                    {
                        success = false;
                    }
                }
                else
                {
                    if ((sameName.Count == 1 && sameCode.Count == 1) && success)
                    {
                        // Both lists hold one item each; an empty Except means the name and code
                        // belong to the same entry, so nothing is added.
                        if (!sameName.Except(sameCode).Any<ErrorMessage>())
                        {
                            success = true;
                        }
                        else
                        {
                            ErrorMessage errorMessage = new ErrorMessage();

                            if (errorMessage.Set(code, friendlyName, CultureInfo.CurrentCulture.Name, friendlyName, 0))
                            {
                                ErrorMessages.listErrorMessages.Add(errorMessage);
                            }
                            else
                            {
                                success = false;
                            }
                        }
                    }
                    else
                    {
                        // Reached when exactly one lookup found an entry: the name is already held
                        // under another code, or the code under another name.
                        success = false;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Keyed by code only; the friendlyName of an existing entry is not checked.
        /// </summary>
        public static bool Set(int code, string friendlyName, string culture, string value, int numberOfParameters)
        {
            bool success = true;

            Predicate<ErrorMessage> criterium = delegate (ErrorMessage p)
            {
                return p.Code == code;
            };

            // Matched by code only, so Set(0x20000001, "Other", "de-DE", "Text {0}", 1) after
            // Init() keeps the code and the name InsufficientParameter, raises NumberOfParameters
            // from 0 to 1 and adds the de-DE text.
            List<ErrorMessage> matches = ErrorMessages.listErrorMessages.FindAll(criterium);
            if (matches.Count == 0 && success)
            {
                ErrorMessage errorMessage = new ErrorMessage();
                if (errorMessage.Set(code, friendlyName, culture, value, numberOfParameters))
                {
                    ErrorMessages.listErrorMessages.Add(errorMessage);
                }
                else
                {
                    success = false;
                }
                
            }
            else
            {
                if (matches.Count == 1 && success)
                {
                    if (matches[0].Set(code, friendlyName, culture, value, numberOfParameters)) // success
                    {
                        // matches[0] was taken from the list, so Contains is true and no second
                        // copy is added.
                        if (!ErrorMessages.listErrorMessages.Contains(matches[0]))
                        {
                            ErrorMessages.listErrorMessages.Add(matches[0]);
                        }
                    }
                    else
                    {
                        success = false;
                    }
                }
                else
                {
                    // More than one entry with this code, which Set(string, int) or Init(XElement)
                    // can leave behind, makes every call for the code return false without
                    // changing anything.
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Throws unless exactly one entry has the code. A null culture uses the current culture.
        /// </summary>
        public static string Get(int code, CultureInfo culture = null, params object[] objects)
        {
            string errorMessage = "";

            Predicate<ErrorMessage> match = delegate (ErrorMessage p)
            {
                return p.Code == code;
            };

            List<ErrorMessage> matches = ErrorMessages.listErrorMessages.FindAll(match);

            // Zero matches and duplicate codes both reach the throw below;
            // ErrorMessageCodesAreUnique lists the duplicates that would make a registered code
            // fail here.
            if (matches.Count == 1)
            {
                // Because culture is optional but precedes the params array, callers must pass a
                // culture or null positionally before any format arguments; a null objects array
                // becomes an empty one inside ErrorMessage.Get.
                if (culture != null)
                {
                    errorMessage = matches[0].Get(culture, objects);
                }
                else
                {
                    errorMessage = matches[0].Get(CultureInfo.CurrentCulture, objects);
                }
            }
            else
            {
                // {0:X} prints the code as uppercase hex, so 0x20000201 reads "0x20000201" and -1
                // reads "0xFFFFFFFF".
                throw new Exception(String.Format("Error: Couldn't resolve error message string value by error message code: 0x{0:X}", code));
            }
            return errorMessage;
        }

        /// <summary>
        /// Returns "" for unknown or duplicated codes instead of throwing.
        /// </summary>
        public static string GetFriendlyName(int code)
        {
            string friendlyName = "";

            Predicate<ErrorMessage> match = delegate (ErrorMessage p)
            {
                return p.Code == code;
            };

            List<ErrorMessage> matches = ErrorMessages.listErrorMessages.FindAll(match);
            // Only a single match counts; a single match whose stored name is null returns null
            // rather than "".
            if (matches.Count == 1)
            {
                friendlyName = matches[0].FriendlyName;
            }
            return friendlyName;
        }

        /// <summary>
        /// Skip(1) on each code group keeps every entry after the first, so each extra duplicate is
        /// logged once.
        /// </summary>
        public static bool ErrorMessageCodesAreUnique()
        {
            bool unique = false;

            Func<ErrorMessage, int> keySelector = delegate (ErrorMessage p)
            {
                return p.Code;
            };

            // The query is lazy and runs twice, once for Count and again for the logging loop;
            // with three entries sharing 0x20000001 the group yields two entries, so two lines are
            // logged and false is returned.
            var duplicates = ErrorMessages.listErrorMessages.GroupBy(keySelector).SelectMany(g => g.Skip(1));

            if (duplicates.Count<ErrorMessage>() == 0)
            {
                unique = true;
            }
            else
            {
                foreach (ErrorMessage errorMessage in duplicates)
                {
                    ErrorMessages.log.Error(String.Format("Error message code must be unique: FriendlyName: {0} has duplicate code: 0x{1:X}", errorMessage.FriendlyName, errorMessage.Code));
                }
            }
            return unique;
        }

        /// <summary>
        /// Rebuilds the defaults. The &amp;&amp; chain stops at the first failing Set and leaves
        /// the rest unregistered. Codes 0x2000xxxx lie outside both log ranges in ErrorMessage.Get.
        /// </summary>
        public static bool Init()
        {
            bool success = false;
            // Clearing first discards every entry, including texts added through Set(int, ...) or
            // Init(XElement), so calling Init() after loading XML loses that data.
            ErrorMessages.listErrorMessages.Clear();

            // Each default stores its own name as text under the culture current at this call,
            // with no parameters, so after Init() Get(0x20000201, null) returns "Timeout" while
            // the current culture is unchanged.
            if (ErrorMessages.Set("InsufficientParameter", 0x20000001)
             && ErrorMessages.Set("InputFileError", 0x20000002)
             && ErrorMessages.Set("InputFileReadError", 0x20000003)
             && ErrorMessages.Set("OutputFileWriteError", 0x20000004)
             && ErrorMessages.Set("BinaryReadContentError", 0x20000005)
             && ErrorMessages.Set("BinaryReadError", 0x20000006)
             && ErrorMessages.Set("XMLWriteError", 0x20000007)
             && ErrorMessages.Set("ApplicationMutexError", 0x20000009)
             && ErrorMessages.Set("DomainConstraintViolation", 0x2000000A)
             && ErrorMessages.Set("ClrVersionMajorViolation", 0x20000011)
             && ErrorMessages.Set("ApplicationInitializationError", 0x20000012)
             && ErrorMessages.Set("IllegalFileName", 0x20000013)

             && ErrorMessages.Set("InitFailed", 0x20000101)
             && ErrorMessages.Set("ObjectIsClosingDataOutQueueIsNotEmpty", 0x20000102)

             && ErrorMessages.Set("Timeout", 0x20000201)
             && ErrorMessages.Set("TimeoutProcessing", 0x20000202)
             && ErrorMessages.Set("RetriesLimitExceeded", 0x20000203)

             && ErrorMessages.Set("ProtocolAj71CheckCommand", 0x20000301)
             && ErrorMessages.Set("ProtocolAj71CounterMismatch", 0x20000302)
             && ErrorMessages.Set("ProtocolXModemAlreadyTransmitting", 0x20000303)
             && ErrorMessages.Set("ProtocolXModemNothingToCancel", 0x20000304)

             && ErrorMessages.Set("TransferTypeUnknown", 0x20000401))
            {
                // On the just-cleared list every name and code in the chain is distinct, so each
                // Set takes its new-entry branch and succeeds, and the table then holds 22
                // entries.
                success = true;
            }
            return success;
        }

        /// <summary>
        /// content is not read; same as Init().
        /// </summary>
        public static bool Init(string content)
        {
            bool success = false;
            ErrorMessages.listErrorMessages.Clear();
            // Same list and order as Init(); a change to the defaults has to be made in both
            // methods to keep them equal.
            if (ErrorMessages.Set("InsufficientParameter", 0x20000001)
             && ErrorMessages.Set("InputFileError", 0x20000002)
             && ErrorMessages.Set("InputFileReadError", 0x20000003)
             && ErrorMessages.Set("OutputFileWriteError", 0x20000004)
             && ErrorMessages.Set("BinaryReadContentError", 0x20000005)
             && ErrorMessages.Set("BinaryReadError", 0x20000006)
             && ErrorMessages.Set("XMLWriteError", 0x20000007)
             && ErrorMessages.Set("ApplicationMutexError", 0x20000009)
             && ErrorMessages.Set("DomainConstraintViolation", 0x2000000A)
             && ErrorMessages.Set("ClrVersionMajorViolation", 0x20000011)
             && ErrorMessages.Set("ApplicationInitializationError", 0x20000012)
             && ErrorMessages.Set("IllegalFileName", 0x20000013)

             && ErrorMessages.Set("InitFailed", 0x20000101)
             && ErrorMessages.Set("ObjectIsClosingDataOutQueueIsNotEmpty", 0x20000102)

             && ErrorMessages.Set("Timeout", 0x20000201)
             && ErrorMessages.Set("TimeoutProcessing", 0x20000202)
             && ErrorMessages.Set("RetriesLimitExceeded", 0x20000203)

             && ErrorMessages.Set("ProtocolAj71CheckCommand", 0x20000301)
             && ErrorMessages.Set("ProtocolAj71CounterMismatch", 0x20000302)
             && ErrorMessages.Set("ProtocolXModemAlreadyTransmitting", 0x20000303)
             && ErrorMessages.Set("ProtocolXModemNothingToCancel", 0x20000304)

             && ErrorMessages.Set("TransferTypeUnknown", 0x20000401))
                success = true;

            return success;
        }

        /// <summary>
        /// Same two-pass scheme as LocalizedStrings.Init(XElement), but matched by FriendlyName.
        /// Every element needs FriendlyName, Culture and NumberOfParameters attributes, or it
        /// throws.
        /// </summary>
        public static bool Init(XElement xElement)
        {
            bool success = false;

            // A null element returns false before Clear, so the previous table stays in use.
            if (xElement == null)
            {
                log.Error("Init failed xElement == null");
                return success;
            }

            ErrorMessages.listErrorMessages.Clear();
            // Descendants excludes xElement itself and is lazy, so the Where below is evaluated
            // again for each pass and for the final count.
            IEnumerable<XElement> source = xElement.Descendants("String");
            Func<XElement, bool> predicate = delegate (XElement p)
            {
                // Only String elements carrying a Code attribute take part; others, even with a
                // FriendlyName, are ignored by both passes and by the count.
                return p.HasAttributes && p.Attribute("Code") != null;
            };

            int filled = 0;
            foreach (var xelement in source.Where(predicate))
            {
                Predicate<ErrorMessage> match = delegate (ErrorMessage p)
                {
                    return p.FriendlyName == xelement.Attribute("FriendlyName").Value;
                };

                // Find returns the first entry with the name; since the list was just cleared, it
                // only sees entries created earlier in this pass.
                ErrorMessage errorMessage = ErrorMessages.listErrorMessages.Find(match);
                if (errorMessage == null)
                {
                    errorMessage = new ErrorMessage();
                    // The explicit int cast of the attribute throws FormatException on non-decimal
                    // text such as "0x20000001".
                    errorMessage.Set((int)xelement.Attribute("Code"), xelement.Attribute("FriendlyName").Value, xelement.Attribute("Culture").Value, xelement.Value, int.Parse(xelement.Attribute("NumberOfParameters").Value));
                    // Entries are created per name, not per code, so two names sharing one Code
                    // yield two entries with that code, and Get then throws for it.
                    ErrorMessages.listErrorMessages.Add(errorMessage);
                    ++filled;
                }
            }
            filled = 0;



            foreach (var xelement in source.Where(predicate))
            {
                Predicate<ErrorMessage> match = delegate (ErrorMessage p)
                {
                    return p.FriendlyName == xelement.Attribute("FriendlyName").Value;
                };

                ErrorMessage errorMessage = ErrorMessages.listErrorMessages.Find(match);
                if (errorMessage != null)
                {
                    // Each element found its name entry in the first pass, so each is set again
                    // here: a name's first element rewrites its own text, later elements with that
                    // name add or overwrite cultures, and their Code and NumberOfParameters count
                    // only while the stored values are still 0. Two elements named "Timeout" with
                    // Codes 0x20000201 and 0x20000299 give one entry with code 0x20000201.
                    errorMessage.Set((int)xelement.Attribute("Code"), xelement.Attribute("FriendlyName").Value, xelement.Attribute("Culture").Value, xelement.Value, int.Parse(xelement.Attribute("NumberOfParameters").Value));
                    ++filled;
                }
            }

            // filled is reset before the second pass, so it counts each element once; success needs every
            // element filled and a non-empty table, also on a reload of the same codes.
            if (filled == source.Where(predicate).Count<XElement>() && 0 < ErrorMessages.listErrorMessages.Count)
            {
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Insertion order matters, because Find-based lookups in Init(XElement) take the first
        /// entry with a name. The reference never changes; the Init methods clear the list in
        /// place.
        /// </summary>
        private static readonly List<ErrorMessage> listErrorMessages = new List<ErrorMessage>();
    }
}
