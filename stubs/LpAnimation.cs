// Stand-in for the LpWpf presentation framework: the animation helpers that presentations call.
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace DALTAVO
{
    /// <summary>
    /// Builds animations ready to be added to a Storyboard.
    /// </summary>
    public static class LpAnimation
    {
        /// <summary>
        /// Animates the target's property from one value to another.
        /// </summary>
        public static DoubleAnimation DoubleAnimation(DependencyObject pTarget, PropertyPath pPath, double dFrom, double dTo, TimeSpan tsBegin, TimeSpan tsDuration)
        {
            DoubleAnimation pAnimation = new DoubleAnimation();
            pAnimation.From = dFrom;
            pAnimation.To   = dTo;
            return Target(pAnimation, pTarget, pPath, tsBegin, tsDuration);
        }

        /// <summary>
        /// Animates the target's property by an amount.
        /// </summary>
        public static DoubleAnimation DoubleAnimation(DependencyObject pTarget, PropertyPath pPath, double dBy, TimeSpan tsBegin, TimeSpan tsDuration)
        {
            DoubleAnimation pAnimation = new DoubleAnimation();
            pAnimation.By = dBy;
            return Target(pAnimation, pTarget, pPath, tsBegin, tsDuration);
        }

        private static DoubleAnimation Target(DoubleAnimation pAnimation, DependencyObject pTarget, PropertyPath pPath, TimeSpan tsBegin, TimeSpan tsDuration)
        {
            pAnimation.BeginTime = tsBegin;
            pAnimation.Duration  = new Duration(tsDuration);
            Storyboard.SetTarget(pAnimation, pTarget);
            Storyboard.SetTargetProperty(pAnimation, pPath);
            return pAnimation;
        }
    }
}
