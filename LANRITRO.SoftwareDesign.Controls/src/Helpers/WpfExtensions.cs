/*
 * Static helpers that walk the WPF visual tree up and down, read attached behaviors, lazily detect
 * the designer, and test whether a string parses as a double. The searches use VisualTreeHelper
 * only, so logical-only children are not seen.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace LANRITRO.SoftwareDesign.Controls.Helpers;
public static class WpfExtensions
{
    #region Members
    private static bool? _isInDesignMode;
    #endregion
    #region Properties
    public static bool IsInDesignMode
    {
        get
        {
            if (!_isInDesignMode.HasValue)
            {
                // Read once and cached in the nullable field; later reads return the cached value.
                _isInDesignMode = DesignerProperties.GetIsInDesignMode(new DependencyObject());
            }

            return _isInDesignMode.Value;
        }
    }
    #endregion

    /// <summary>
    /// The search starts at the parent, so startingPoint itself is never returned. Reaching
    /// breakOnHit stops the walk, and breakOnHit is returned only if it is itself a T; otherwise
    /// the result is null.
    /// </summary>
    public static T FindAncestor<T>(this DependencyObject startingPoint, DependencyObject breakOnHit = null)
        where T : class
    {
        var parent = VisualTreeHelper.GetParent(startingPoint);

        while (parent != null && parent != breakOnHit && parent is not T)
        {
            parent = VisualTreeHelper.GetParent(parent);
        }

        return parent as T;
    }

    public static IEnumerable<T> FindAllAncestors<T>(this DependencyObject startingPoint, DependencyObject breakOnHit = null)
        where T : DependencyObject
    {
        // Each ancestor found becomes the next starting point, so results run from nearest to
        // farthest, and the same breakOnHit limits every step.
        while ((startingPoint = startingPoint?.FindAncestor<T>(breakOnHit)) is not null)
        {
            yield return (T)startingPoint;
        }
    }

    /// <summary>
    /// Depth-first, pre-order search: each child is tested before its subtree, and the first T
    /// found wins. A leaf or an empty tree returns null.
    /// </summary>
    public static T FindChildOfType<T>(this DependencyObject startingPoint)
        where T : DependencyObject
    {
        for (var childIndex = 0; childIndex < VisualTreeHelper.GetChildrenCount(startingPoint); childIndex++)
        {
            var currentChild = VisualTreeHelper.GetChild(startingPoint, childIndex);

            if (currentChild is T child)
            {
                return child;
            }

            if ((child = FindChildOfType<T>(currentChild)) != null)
            {
                return child;
            }
        }
        return null;
    }

    public static T FindChildByName<T>(this DependencyObject startingPoint, string childName)
        where T : DependencyObject
    {
        // A null, empty or whitespace name returns null without walking the tree.
        if (string.IsNullOrWhiteSpace(childName))
        {
            return null;
        }

        for (var childIndex = 0; childIndex < VisualTreeHelper.GetChildrenCount(startingPoint); childIndex++)
        {
            var currentChild = VisualTreeHelper.GetChild(startingPoint, childIndex);
            // A child of type T is checked by name before its subtree is searched.
            var child = currentChild as T;
            if (child is FrameworkElement element && element.Name == childName)
            {
                return child;
            }

            if ((child = FindChildByName<T>(currentChild, childName)) != null)
            {
                return child;
            }
        }
        return null;
    }

    /// <summary>
    /// Lazy depth-first enumeration that yields each matching child before the matches in its own
    /// subtree.
    /// </summary>
    public static IEnumerable<T> FindAllChildrenOfType<T>(this DependencyObject startingPoint)
        where T : DependencyObject
    {
        for (var childIndex = 0; childIndex < VisualTreeHelper.GetChildrenCount(startingPoint); childIndex++)
        {
            var currentChild = VisualTreeHelper.GetChild(startingPoint, childIndex);

            if (currentChild is T child)
            {
                yield return child;
            }

            foreach (var childrenOfType in currentChild.FindAllChildrenOfType<T>())
            {
                yield return childrenOfType;
            }
        }
    }

    public static T GetBehavior<T>(this DependencyObject dependencyObject)
    {
        // First throws InvalidOperationException when no behavior of type T is attached.
        return Interaction.GetBehaviors(dependencyObject).OfType<T>().First();
    }

    /// <summary>
    /// Determines whether this instance is numeric.
    /// </summary>
    /// <param name="input">The string to test for its numeric status.</param>
    /// <returns><c>true</c> if input is numeric, false otherwise.</returns>
    public static bool IsNumeric(this string input) =>
        double.TryParse(input, out _);
}
