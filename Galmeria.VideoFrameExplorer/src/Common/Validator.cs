/*
 * Keeps named validation rules and the current error message for each property whose last check
 * failed. A caller registers a rule with a property lambda. The property name becomes the key, and
 * the compiled getter goes to a factory, so the rule reads the live value each time it is checked.
 * Validate runs one rule and records or clears that property's failure. Rules stay registered
 * after Clear, which only forgets failures.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Galmeria.VideoFrameExplorer.Common
{
    public class Validator
    {
        #region Private Fields

        private Dictionary<string, string> FailedValidations { get; set; }
        private Dictionary<string, ValidationRule> ValidationRules { get; set; }

        #endregion

        #region Constructor

        public Validator()
        {
            FailedValidations = new Dictionary<string, string>();
            ValidationRules = new Dictionary<string, ValidationRule>();
        }

        #endregion

        #region Public Methods

        public void RegisterRule<T>(Expression<Func<T>> propertyExpression, Func<Func<T>, ValidationRule> ValidationFactoryMethod)
        {
            Func<T> property = propertyExpression.Compile();
            
            // Dictionary.Add throws if the same property is registered twice.
            ValidationRules.Add(
                PropertySupport.ExtractPropertyName(propertyExpression), 
                ValidationFactoryMethod(property));
        }

        /// <summary>
        /// Throws KeyNotFoundException for a property with no recorded failure, so check
        /// IsValidationFailed first.
        /// </summary>
        public string this[string property] { get { return FailedValidations[property]; } }

        public bool WasAnyValidationFailed() { return FailedValidations.Count > 0;}

        public bool IsValidationFailed(string property) { return FailedValidations.ContainsKey(property); }

        public bool Validate<T>(Expression<Func<T>> propertyExpression)
        {
            string property = PropertySupport.ExtractPropertyName(propertyExpression);
            
            // Throws KeyNotFoundException when no rule was registered for the property.
            ValidationRule validationRule = ValidationRules[property];
            bool wasValidationSuccessful = validationRule.CheckRule();

            if (!wasValidationSuccessful)
            {
                // The old entry must be removed first, or Add would throw on a property that fails
                // twice in a row. Removing it also refreshes the stored message.
                if (IsValidationFailed(property))
                {
                    RemoveFailedValidation(property);
                }

                FailedValidations.Add(property, validationRule.ErrorMessage);
            }
            else
            {
                RemoveFailedValidation(property);
            }

            return wasValidationSuccessful;
        }

        public void RemoveFailedValidation(string property)
        {
            if (FailedValidations.ContainsKey(property))
            {
                FailedValidations.Remove(property);
            }
        }

        public void Clear()
        {
            FailedValidations.Clear();
        }

        #endregion
    }
}
