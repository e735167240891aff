/*
 * Immutable record tying a bundle, a component and that bundle's validation result together, with
 * value equality over all three. Equality and hashing both use the default comparer for each
 * member, so two records built from equal parts are interchangeable in hash sets and dictionaries.
 */
using System;
using System.Collections.Generic;
using Interfaces.Applications.Objects;

namespace RepositoryManager.Utilities
{
    /// <summary>
    /// Shown in the debugger as the three members in braces.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("\\{ Bundle = {Bundle}, Component = {Component}, ValidationErrors = {ValidationErrors} \\}")]
    public sealed class ValidationError : IEquatable<ValidationError>
    {
        public ValidationError(IBundle bundle, IComponent component, IBundleValidation validationErrors)
        {
            _Bundle = bundle;
            _component = component;
            _ValidationErrors = validationErrors;
        }

        private readonly IBundle _Bundle;
        public IBundle Bundle
        {
            get
            {
                return _Bundle;
            }
        }

        private readonly IComponent _component;
        public IComponent Component
        {
            get
            {
                return _component;
            }
        }

        private readonly IBundleValidation _ValidationErrors;
        public IBundleValidation ValidationErrors
        {
            get
            {
                return _ValidationErrors;
            }
        }

        /// <summary>
        /// Any non-ValidationError argument, including null, gives false; everything else goes to
        /// the typed overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ValidationError
                && Equals((ValidationError)obj);
        }

        public bool Equals(ValidationError obj)
        {
            if (obj == null)
                return false;

            // The default comparer accepts nulls: two null members count as equal, and a null and
            // non-null pair does not.
            if (!EqualityComparer<IBundle>.Default.Equals(_Bundle, obj._Bundle))
                return false;
            if (!EqualityComparer<IComponent>.Default.Equals(_component, obj._component))
                return false;
            if (!EqualityComparer<IBundleValidation>.Default.Equals(_ValidationErrors, obj._ValidationErrors))
                return false;

            return true;
        }

        /// <summary>
        /// XOR of the three member hashes, with a null member contributing 0, so records that are
        /// equal in Equals always get the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;
            hash ^= EqualityComparer<IBundle> .Default.GetHashCode(_Bundle);
            hash ^= EqualityComparer<IComponent>.Default.GetHashCode(_component);
            hash ^= EqualityComparer<IBundleValidation>.Default.GetHashCode(_ValidationErrors);
            return hash;
        }

        public override string ToString()
        {
            // Labels the component "Package" in the text, while the debugger display calls it
            // Component.
            return String.Format("{{ Bundle = {0}, Package = {1}, ValidationErrors = {2} }}", _Bundle, _component, _ValidationErrors);
        }
    }
}
