/*
 * Converts VT100 screen text into a level number and publishes it as a data-in event. Init reads
 * the clear timeout and the trigger list from XML, and must run before SetTrigger or
 * ProcessDataOut, because triggers is null until then. Each ProcessDataOut call either resets the
 * level on an erase-display sequence or runs every trigger's pattern against the text and updates
 * lastLevel. ProcessTimeout simulates a clear after a silent period. SetTrigger swaps list entries
 * under locker, and ProcessDataOut copies the list under the same lock, but lastLevel and
 * dateTimeDataReceived are read and written outside it.
 */
using LANRITRO.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using LANRITRO.IO.Interfaces;

namespace LANRITRO.IO.Protocols.VT100
{
    public class Vt100TriggerMonitor : BaseObjectImplementation, IDataInEventPublisher
    {
        private Trigger trigger;

        private List<Trigger> triggers;

        /// <summary>
        /// 0 or less disables the arrival timestamp and the simulated clear.
        /// </summary>
        private int timeoutInMsNoDataReceivedCausesScreenClear;

        /// <summary>
        /// DateTime.MinValue means no data since start or since the last simulated clear.
        /// </summary>
        private DateTime dateTimeDataReceived;

        /// <summary>
        /// The level computed by the last evaluation, and 0 after any clear. This is what
        /// PublishLevel sends.
        /// </summary>
        private int lastLevel;

        /// <summary>
        /// Guards replacement of triggers entries against the copy taken in ProcessDataOut.
        /// </summary>
        private readonly object locker = new object();

        public int TimeoutInMsNoDataReceivedCausesScreenClear
        {
            get
            {
                return timeoutInMsNoDataReceivedCausesScreenClear;
            }
            set
            {
                timeoutInMsNoDataReceivedCausesScreenClear = value;
            }
        }

        public bool Init(XElement element)
        {
            // A missing child element gives 0, which turns timeout handling off.
            TimeoutInMsNoDataReceivedCausesScreenClear = element.GetDefaultChildValue("TimeoutInMsNoDataReceivedCausesScreenClear", 0);
            triggers = GetTriggers(element);
            return true;
        }

        /// <summary>
        /// Turns each non-comment child element into a Trigger. The Id is looked up among the
        /// child's elements, with the child's own Id attribute passed as the default. Level and
        /// Location default to 0, Text to null, and both dates to DateTime.MinValue, meaning no
        /// window.
        /// </summary>
        private List<Trigger> GetTriggers(XElement element)
        {
            List<Trigger> list = new List<Trigger>();
            foreach (XElement item in element.Elements())
            {
                if (!item.IsComment())
                {
                    string defaultAttributeValue = item.Elements().GetDefaultAttributeValue("Id", (string)item.Attribute("Id"));
                    // A child without any Id is logged and skipped rather than added.
                    if (defaultAttributeValue != null)
                    {
                        Trigger trigger = new Trigger()
                        {
                            Level = item.Elements().GetDefaultAttributeValue("Level", 0),
                            Location = item.Elements().GetDefaultAttributeValue("Location", 0),
                            Text = item.Elements().GetDefaultAttributeValue("Text", (string)null),
                            Id = defaultAttributeValue,
                            DateTimeMin = item.Elements().GetDefaultAttributeValue("DateTimeMin", DateTime.MinValue),
                            DateTimeMax = item.Elements().GetDefaultAttributeValue("DateTimeMax", DateTime.MinValue)
                        };
                        LogInfo($"Trigger {trigger} added");
                        list.Add(trigger);
                        continue;
                    }
                    LogWarn("Trigger Id not defined: " + item.ToString());
                }
            }
            return list;
        }

        public void SetTrigger(string id, int location, string text, DateTime dateTimeMin, DateTime dateTimeMax)
        {
            // Counts each trigger tested, so afterwards it holds the matched position. If the
            // second entry matches, index goes -1→0→1. The search runs outside the lock.
            int? index = -1;
            Trigger trigger = triggers.FirstOrDefault(delegate (Trigger p)
            {
                index++;
                return p.Id == id;
            });
            if (trigger == null)
            {
                LogWarn("Trigger with id " + id + " not found");
                return;
            }
            // Writes a new object instead of changing the old one, so a copy already taken by
            // ProcessDataOut keeps the old values. Id and Level are carried over; the other fields
            // come from the arguments.
            lock (locker)
            {
                LogInfo($"Trigger at index {index}: {triggers[index.Value]}");
                triggers[index.Value] = new Trigger
                {
                    Id = id,
                    Level = trigger.Level,
                    Location = location,
                    Text = text,
                    DateTimeMin = dateTimeMin,
                    DateTimeMax = dateTimeMax
                };
                LogInfo($"Trigger set to {triggers[index.Value]}");
            }
        }

        /// <summary>
        /// The level after each screen text: published, in an ObjectEventArgs, when it changes
        /// and at each screen clear.
        /// </summary>
        protected override void ProcessDataOut(object sender, EventArgs e)
        {
            // Kept so that one event, at most, is published at the end, and only when the level
            // actually moved.
            int levelBefore = lastLevel;
            string text = ((IDataProvider)sender).Output.GetText();
            // Without a positive timeout the timestamp is never set and stays DateTime.MinValue.
            if (TimeoutInMsNoDataReceivedCausesScreenClear > 0)
            {
                dateTimeDataReceived = DateTime.Now;
            }
            // ESC [ 2 J is the VT100 erase-display sequence. It resets the level to 0 and
            // publishes even when the level was already 0, and no trigger is evaluated.
            if (new Regex("\u001b\\[2J").IsMatch(text))
            {
                LogInfo("Screen clear detected");
                lastLevel = 0;
                PublishLevel();
                return;
            }
            // Works on a snapshot, so SetTrigger can run at the same time without changing the
            // list mid-loop.
            List<Trigger> triggers;
            lock (locker)
            {
                triggers = this.triggers.ToList();
            }
            // Triggers are tried in list order, and each one that passes overwrites lastLevel, so
            // the last passing entry decides the result.
            foreach (Trigger trigger in triggers)
            {
                MatchCollection matchCollection = Regex.Matches(text, trigger.Text, RegexOptions.Multiline);
                LogInfo($"Trigger matching at line {trigger.Location}: Found {matchCollection.Count} matches");
                // When the timeout is positive the timestamp was set to now just above, so this
                // branch effectively runs when the timeout is 0 or less. Then any nonzero trigger
                // level below lastLevel lowers it before the match test: lastLevel 5 and Level 2
                // gives 2.
                if (!(DateTime.Now.Subtract(dateTimeDataReceived).TotalMilliseconds <= TimeoutInMsNoDataReceivedCausesScreenClear) && trigger.Level != 0 && trigger.Level < lastLevel)
                {
                    LogInfo($"Timeout, resetting level {lastLevel} to {trigger.Level}");
                    lastLevel = trigger.Level;
                }
                // A nonzero-level trigger is skipped while any trigger with a smaller level,
                // including 0 or negative levels, is active. Active means it is inside its date
                // window and has a match that counts for its Location. Smaller numbers therefore
                // take priority.
                if (trigger.Level != 0 && (from p in triggers
                                           where p.Level < trigger.Level
                                           select p).Any(delegate (Trigger p)
                                           {
                                               bool active = false;
                                               LogInfo($"Checking trigger {p}, dateTimeMin = {p.DateTimeMin}, dateTimeMax = {p.DateTimeMax}");
                                               if (p.DateTimeMin != DateTime.MinValue && DateTime.Now < p.DateTimeMin)
                                               {
                                                   LogInfo("Trigger not active because of invalid DateTimeMin");
                                               }
                                               else if (p.DateTimeMax != DateTime.MinValue && DateTime.Now > p.DateTimeMax)
                                               {
                                                   LogInfo("Trigger not active because of invalid DateTimeMax");
                                               }
                                               else
                                               {
                                                   MatchCollection matches = Regex.Matches(text, p.Text, RegexOptions.Multiline);
                                                   LogInfo($"Trigger matching at line {p.Location}: Found {matches.Count} matches");
                                                   checked
                                                   {
                                                       for (int j = 0; j < matches.Count; j++)
                                                       {
                                                           Match match = matches[j];
                                                           if (p.Location <= 0)
                                                           {
                                                               LogInfo($"Match found -> Trigger active, match index = {match.Index}");
                                                               active = true;
                                                           }
                                                           else if (p.Location < match.GetLineNumber())
                                                           {
                                                               LogInfo($"Match found in line {match.GetLineNumber()} -> Trigger active, match index = {match.Index}");
                                                               active = true;
                                                           }
                                                           else
                                                           {
                                                               LogInfo($"Match found in line {match.GetLineNumber()} -> Trigger not active, match index = {match.Index}");
                                                           }
                                                           // Ends at the first match that counts.
                                                           if (active)
                                                           {
                                                               break;
                                                           }
                                                       }
                                                       return active;
                                                   }
                                               }
                                               // Reached only when the trigger is outside its date
                                               // window.
                                               return false;
                                           }))
                {
                    LogDebug($"Trigger {trigger} not active because of higher priority conditions");
                    continue;
                }
                // The trigger becomes the level if any trigger of its level, itself included, is
                // in its window and matches; otherwise the level is left unchanged.
                if ((from p in triggers
                      where p.Level == trigger.Level
                      select p).Any(delegate (Trigger p)
                      {
                          if (p.DateTimeMin != DateTime.MinValue && DateTime.Now < p.DateTimeMin)
                          {
                              return false;
                          }
                          if (p.DateTimeMax != DateTime.MinValue && DateTime.Now > p.DateTimeMax)
                          {
                              return false;
                          }
                          MatchCollection matches = Regex.Matches(text, p.Text, RegexOptions.Multiline);
                          LogDebug($"Trigger matching at line {p.Location}: Found {matches.Count} matches");
                          checked
                          {
                              for (int k = 0; k < matches.Count; k++)
                              {
                                  Match match = matches[k];
                                  if (p.Location <= 0)
                                  {
                                      LogInfo($"Match found -> Trigger active, match index = {match.Index}");
                                      return true;
                                  }
                                  if (p.Location < match.GetLineNumber())
                                  {
                                      LogDebug($"Match found in line {match.GetLineNumber()} -> Trigger active, match index = {match.Index}");
                                      return true;
                                  }
                                  LogInfo($"Match found in line {match.GetLineNumber()} -> Trigger not active, match index = {match.Index}");
                              }
                              return false;
                          }
                      }))
                {
                    // Logs only real changes; the assignment below runs either way.
                    if (lastLevel != trigger.Level)
                    {
                        LogInfo($"Level change from {lastLevel} to {trigger.Level}");
                    }
                    lastLevel = trigger.Level;
                }
            }
            // Intermediate changes inside the loop are not published. A call that goes 2→5→2
            // publishes nothing.
            if (lastLevel != levelBefore)
                PublishLevel();
        }

        /// <summary>
        /// Sends the current lastLevel, boxed in an ObjectEventArgs, through the base class's
        /// data-in event.
        /// </summary>
        private void PublishLevel()
        {
            PublishDataInEvent(this, new ObjectEventArgs(lastLevel));
        }

        /// <summary>
        /// Returns at once when the timeout is off or no data has arrived since the last clear.
        /// Otherwise, once the silence reaches the timeout, it resets and publishes level 0. With a
        /// timeout of 3000 and the last data 3200 ms ago, it clears.
        /// </summary>
        protected override void ProcessTimeout()
        {
            if (dateTimeDataReceived == DateTime.MinValue || TimeoutInMsNoDataReceivedCausesScreenClear <= 0)
            {
                return;
            }
            checked
            {
                if (DateTime.Now.Subtract(dateTimeDataReceived) >= TimeSpan.FromMilliseconds(TimeoutInMsNoDataReceivedCausesScreenClear))
                {
                    LogInfo($"Screen clear simulated, Timeout {TimeoutInMsNoDataReceivedCausesScreenClear} elapsed");
                    lastLevel = 0;
                    // Resetting the timestamp makes the simulated clear publish once, until new
                    // data sets the timestamp again.
                    dateTimeDataReceived = DateTime.MinValue;
                    PublishLevel();
                }
            }
        }
    }
}
