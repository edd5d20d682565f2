// Stand-in for XNA Game Studio 3.1, which can't be had here: the shaders are not rebuilt, so an
// effect compiles nothing. It finds its techniques and parameters by name, making each the first
// time it is named, and keeps the values set on them.

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A shader effect: named techniques of one pass each, and named parameters.
    /// </summary>
    public class Effect
    {
        EffectTechniqueCollection techniques = new EffectTechniqueCollection();
        EffectParameterCollection parameters = new EffectParameterCollection();

        public EffectTechnique CurrentTechnique;

        internal Effect()
        {
        }

        public EffectTechniqueCollection Techniques
        {
            get { return techniques; }
        }

        public EffectParameterCollection Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// An independent copy: the same technique names and parameter values, kept apart from
        /// this effect's.
        /// </summary>
        public Effect Clone(GraphicsDevice device)
        {
            Effect clone = new Effect();
            foreach (string name in techniques.Names)
            {
                EffectTechnique technique = clone.techniques[name];
                if (CurrentTechnique == techniques[name])
                {
                    clone.CurrentTechnique = technique;
                }
            }
            foreach (KeyValuePair<string, EffectParameter> parameter in parameters.Items)
            {
                clone.parameters[parameter.Key].Value = parameter.Value.Value;
            }
            return clone;
        }

        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    public class EffectTechniqueCollection
    {
        Dictionary<string, EffectTechnique> techniques = new Dictionary<string, EffectTechnique>();

        public EffectTechnique this[string name]
        {
            get
            {
                EffectTechnique technique;
                if (!techniques.TryGetValue(name, out technique))
                {
                    technique = new EffectTechnique();
                    techniques[name] = technique;
                }
                return technique;
            }
        }

        internal ICollection<string> Names
        {
            get { return techniques.Keys; }
        }
    }

    public class EffectTechnique
    {
        ReadOnlyCollection<EffectPass> passes = new ReadOnlyCollection<EffectPass>(new EffectPass[] { new EffectPass() });

        public ReadOnlyCollection<EffectPass> Passes
        {
            get { return passes; }
        }
    }

    public class EffectPass
    {
        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    public class EffectParameterCollection
    {
        Dictionary<string, EffectParameter> parameters = new Dictionary<string, EffectParameter>();

        public EffectParameter this[string name]
        {
            get
            {
                EffectParameter parameter;
                if (!parameters.TryGetValue(name, out parameter))
                {
                    parameter = new EffectParameter();
                    parameters[name] = parameter;
                }
                return parameter;
            }
        }

        internal Dictionary<string, EffectParameter> Items
        {
            get { return parameters; }
        }
    }

    /// <summary>
    /// A named shader input; keeps the last value set.
    /// </summary>
    public class EffectParameter
    {
        internal object Value;

        public void SetValue(bool value)
        {
            Value = value;
        }

        public void SetValue(float value)
        {
            Value = value;
        }

        public void SetValue(Vector3 value)
        {
            Value = value;
        }

        public void SetValue(Matrix value)
        {
            Value = value;
        }

        public void SetValue(Texture value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// The built-in effect that models come with; keeps its matrices and lighting settings.
    /// </summary>
    public class BasicEffect : Effect
    {
        public Matrix World = Matrix.Identity;
        public Matrix View = Matrix.Identity;
        public Matrix Projection = Matrix.Identity;
        public bool PreferPerPixelLighting;
        public float SpecularPower = 16f;
        bool lightingEnabled;

        public void EnableDefaultLighting()
        {
            lightingEnabled = true;
        }
    }
}
