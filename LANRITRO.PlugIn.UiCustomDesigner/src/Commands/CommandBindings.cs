/*
 * Turns a list of command and handler triples into WPF command bindings. Each binding is
 * registered as a class binding for the given type and also collected into a new collection that
 * is returned. CommandBindingWrapper only carries the three parts of one binding into
 * GetCommandBindingCollection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace LANRITRO.PlugIn.UiCustomDesigner.Commands
{
    public static class CommandBindings
    {
        /// <summary>
        /// Returns null, not an empty collection, when either argument is null; an empty list gives
        /// an empty collection.
        /// </summary>
        public static CommandBindingCollection GetCommandBindingCollection(Type type, IEnumerable<CommandBindingWrapper> list) {
            CommandBindingCollection commands=null;
            if (type !=null && list !=null) {
                commands=new CommandBindingCollection();
                foreach(var wrapper in list) {
                    var routedUiCommand =wrapper.RoutedUiCommand;
                    var executedHandler =wrapper.ExecutedRoutedEventHandler;
                    var canExecuteHandler =wrapper.CanExecuteRoutedEventHandler;
                    var command=new CommandBinding(
                        command: routedUiCommand,
                        executed: executedHandler,
                        canExecute: canExecuteHandler);
                    // A class binding applies to every instance of type, so each command works
                    // without being added to a particular element.
                    CommandManager.RegisterClassCommandBinding(type, command);
                    // The same binding object is also kept in the returned collection, so a caller
                    // can attach it to one element as well.
                    commands.Add(command);
                }
            }

            return commands;
        }
    }

    public class CommandBindingWrapper
    {
        public RoutedUICommand RoutedUiCommand { get; set; }
        public ExecutedRoutedEventHandler ExecutedRoutedEventHandler { get; set; }
        public CanExecuteRoutedEventHandler CanExecuteRoutedEventHandler { get; set; }

        public CommandBindingWrapper(RoutedUICommand routedUiCommand, ExecutedRoutedEventHandler executedRoutedEventHandler,
            CanExecuteRoutedEventHandler canExecuteRoutedEventHandler)
        {
            RoutedUiCommand=routedUiCommand;
           ExecutedRoutedEventHandler = executedRoutedEventHandler;
             CanExecuteRoutedEventHandler = canExecuteRoutedEventHandler;
        }
    }
}
