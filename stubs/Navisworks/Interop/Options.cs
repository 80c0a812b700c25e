// Stand-in for Navisworks' options (Autodesk.Navisworks.Api.Interop: LcUOption, option sets, validators, LcOpRegistry).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Navisworks.Api.Interop
{
    /// <summary>
    /// The options, by full name ("set.option"), held in memory for the life of the process. Navisworks'
    /// own options that the plug-in reads are defined from the start, with the stand-in's defaults.
    /// Reading or writing an option that is not defined, or as another kind, throws ArgumentException.
    /// </summary>
    public static class LcUOption
    {
        private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
        private static readonly Dictionary<string, LcUOptionValidator> s_validators = new Dictionary<string, LcUOptionValidator>();

        static LcUOption()
        {
            s_values["model.nwc.caching.read_enable"] = true;
            s_values["model.nwc.caching.write_enable"] = true;
            s_values["model.performance.load.collapse"] = new NamedConstant(4, "load_collapse");
            s_values["file_readers.LcNwcLoaderPlugin:lcldinv.lcldinv_express_mode"] = false;
            s_values["tools.vault.display"] = true;
        }

        public static bool GetBoolean(string name)
        {
            return Get<bool>(name);
        }

        public static void SetBoolean(string name, bool value)
        {
            Set(name, value);
        }

        public static double GetFloat(string name)
        {
            return Get<double>(name);
        }

        /// <summary>
        /// Refuses (ArgumentOutOfRangeException) a value the option's validator does not accept.
        /// </summary>
        public static void SetFloat(string name, double value)
        {
            LcUOptionValidator validator;
            if (s_validators.TryGetValue(name, out validator) && validator != null && !validator.Accepts(value))
            {
                throw new ArgumentOutOfRangeException(name, value, "The value is out of the option's range.");
            }
            Set(name, value);
        }

        public static LcUNameRefPtr GetName(string name)
        {
            return new LcUNameRefPtr(Get<NamedConstant>(name));
        }

        public static void SetName(string name, NamedConstant value)
        {
            Set(name, value);
        }

        /// <summary>
        /// True when the option is defined.
        /// </summary>
        public static bool HasDefaults(string name)
        {
            return s_values.ContainsKey(name);
        }

        public static void DefineSet(string setName, LcUExOptionSet optionSet)
        {
            DefineSet(setName, optionSet, LcUOptionSetProfile.LC_UOSET_PROFILE_USER, LcUOptionSetFlag.LC_UOSET_FLAG_DEFAULT);
        }

        /// <summary>
        /// Defines the options of the set under its name, at their defaults; with KeepExisting an option
        /// defined already keeps its value. The stand-in has no options editor and no profiles, so the
        /// profile and the other flags change nothing.
        /// </summary>
        public static void DefineSet(string setName, LcUExOptionSet optionSet, LcUOptionSetProfile profile, LcUOptionSetFlag flags)
        {
            foreach (KeyValuePair<string, Tuple<object, LcUOptionValidator>> option in optionSet.Options)
            {
                string name = setName + "." + option.Key;
                if (!((flags & LcUOptionSetFlag.LcUOptionSetFlagKeepExisting) != 0 && s_values.ContainsKey(name)))
                {
                    s_values[name] = option.Value.Item1;
                }
                s_validators[name] = option.Value.Item2;
            }
        }

        /// <summary>
        /// Removes the options of the set.
        /// </summary>
        public static void Undefine(string setName)
        {
            foreach (string name in s_values.Keys.Where(n => n.StartsWith(setName + ".", StringComparison.Ordinal)).ToList())
            {
                s_values.Remove(name);
                s_validators.Remove(name);
            }
        }

        private static T Get<T>(string name)
        {
            object value;
            if (!s_values.TryGetValue(name, out value) || !(value is T))
            {
                throw new ArgumentException("No option " + name + " of type " + typeof(T).Name + " is defined.", nameof(name));
            }
            return (T)value;
        }

        private static void Set<T>(string name, T value)
        {
            Get<T>(name);
            s_values[name] = value;
        }
    }

    public class LcUNameRefPtr
    {
        private readonly NamedConstant m_value;

        internal LcUNameRefPtr(NamedConstant value)
        {
            m_value = value;
        }

        public NamedConstant GetPtr()
        {
            return m_value;
        }
    }

    public static class LcOpRegistry
    {
        /// <summary>
        /// The stand-in keeps the global options in memory only, for the life of the process: there is
        /// nothing further to write.
        /// </summary>
        public static void SaveGlobalOptions()
        {
        }
    }

    /// <summary>
    /// The options of a set, with their defaults and validators, before LcUOption.DefineSet.
    /// </summary>
    public class LcUExOptionSet
    {
        internal Dictionary<string, Tuple<object, LcUOptionValidator>> Options { get; } = new Dictionary<string, Tuple<object, LcUOptionValidator>>();

        /// <summary>
        /// The stand-in keeps options in memory, so the set's flags change nothing.
        /// </summary>
        public void SetMyFlags(LcUOptionSetMyFlag flags)
        {
        }

        public void DefineBoolean(string name, bool defaultValue)
        {
            Options[name] = Tuple.Create<object, LcUOptionValidator>(defaultValue, null);
        }

        public void DefineBoolean(string name, bool defaultValue, LcUOptionSetProfile profile, LcUOptionSetFlag flags, object userData, LcUOptionValidator validator)
        {
            Options[name] = Tuple.Create<object, LcUOptionValidator>(defaultValue, validator);
        }

        public void DefineFloat(string name, double defaultValue, LcUOptionSetProfile profile, LcUOptionSetFlag flags, object userData, LcUOptionValidator validator)
        {
            Options[name] = Tuple.Create<object, LcUOptionValidator>(defaultValue, validator);
        }
    }

    /// <summary>
    /// Decides which values an option takes.
    /// </summary>
    public abstract class LcUOptionValidator
    {
        internal abstract bool Accepts(double value);
    }

    /// <summary>
    /// Enables an option in the options editor while another option holds a value. The stand-in has no
    /// options editor, so it accepts every value.
    /// </summary>
    public class LcUOptValueEnabler : LcUOptionValidator
    {
        public LcUOptValueEnabler(string optionName, VariantData value, bool negate)
        {
        }

        internal override bool Accepts(double value)
        {
            return true;
        }
    }

    public class LcUOptFloatRangeValidator : LcUOptionValidator
    {
        private readonly double m_minimum;
        private readonly double m_maximum;

        public LcUOptFloatRangeValidator(double minimum, double maximum)
        {
            m_minimum = minimum;
            m_maximum = maximum;
        }

        internal override bool Accepts(double value)
        {
            return value >= m_minimum && value <= m_maximum;
        }
    }

    /// <summary>
    /// Accepts a value when every validator it holds does.
    /// </summary>
    public class LcUOptCompositeValidator : LcUOptionValidator
    {
        private readonly List<LcUOptionValidator> m_validators = new List<LcUOptionValidator>();

        public LcUOptCompositeValidator(LcUOptionValidator first, LcUOptionValidator second)
        {
            m_validators.Add(first);
            m_validators.Add(second);
        }

        public void AddValidator(LcUOptionValidator validator)
        {
            m_validators.Add(validator);
        }

        internal override bool Accepts(double value)
        {
            return m_validators.All(v => v.Accepts(value));
        }
    }

    [Flags]
    public enum LcUOptionSetMyFlag
    {
        LC_UOSMF_DEFAULT_IF_CHANGED = 1,
        LcUOptionSetMyFlagSave = 2
    }

    public enum LcUOptionSetProfile
    {
        LC_UOSET_PROFILE_USER,
        LcUOptionSetProfileLevel
    }

    [Flags]
    public enum LcUOptionSetFlag
    {
        LC_UOSET_FLAG_DEFAULT = 0,
        LC_UOSET_FLAG_INTERNAL = 1,
        LcUOptionSetFlagKeepExisting = 2
    }
}
