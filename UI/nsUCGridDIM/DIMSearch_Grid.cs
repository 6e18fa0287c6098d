/*
 * Validates grid edits in WPF. Two DependencyObject holders expose a GRID list and the grid being
 * edited as dependency properties. GridNameRule reads both to reject an empty name or one already
 * used by another grid, while GridRealRule rejects any value that does not parse to at least 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using GARROLIN.JDT;

namespace UI.nsUCGridDIM
{
    public class DependencyGrids : DependencyObject
    {
        /// <summary>
        /// Registered with a default of null, so Value stays null until it is assigned.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
             DependencyProperty.Register("Value", typeof(List<GRID>), typeof(DependencyGrids), new FrameworkPropertyMetadata(null));

        public List<GRID> Value
        {
            get
            {
                return (List<GRID>)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }
    }

    public class DependencySelectingGrid : DependencyObject
    {
        public static readonly DependencyProperty ValueProperty =
             DependencyProperty.Register("Value", typeof(GRID), typeof(DependencySelectingGrid), new FrameworkPropertyMetadata(null));

        public GRID Value
        {
            get
            {
                return (GRID)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }
    }

    public class GridNameRule : ValidationRule
    {
        /// <summary>
        /// Both holders and their Value must be set before validation runs; otherwise the name
        /// checks below throw NullReferenceException.
        /// </summary>
        public DependencyGrids Grids { get; set; }
        public DependencySelectingGrid SelectingGrid { get; set; }

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return new ValidationResult(false, "値がNullです");
            }

            // The value must be a string or the cast throws; leading and trailing spaces are
            // trimmed before every comparison.
            var strNewValue = ((string)value).Trim();
            if (string.IsNullOrEmpty(strNewValue))
            {
                return new ValidationResult(false, "");
            }

            // Keeping the edited grid's own name passes: when editing "X1", typing "X1 " trims to
            // "X1" and skips the duplicate check.
            if (SelectingGrid.Value.Name != strNewValue)
            {
                // string.Compare here is case-sensitive and culture-aware, so "y2" does not count
                // as a duplicate of "Y2".
                if (Grids.Value.Any(a => string.Compare(a.Name, strNewValue) == 0))
                {
                    return new ValidationResult(false, "同じ名前あり");
                }
            }

            return ValidationResult.ValidResult;
        }
    }

    public class GridRealRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return new ValidationResult(false, "値がNullです");
            }

            double dNewValue = 0;
            // Parses with the current culture, not cultureInfo. A failed parse leaves 0, so "abc"
            // fails, as does "0.5", while "1" passes.
            double.TryParse((string)value, out dNewValue);

            if (dNewValue < 1)
            {
                return new ValidationResult(false, "");
            }

            return ValidationResult.ValidResult;
        }
    }


}
