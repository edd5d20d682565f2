// Stand-in for XNA Game Studio 3.1, which can't be had here: a model's file is not read, so a
// model is one bone and one mesh with one part, drawn with a BasicEffect.

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    public class Model
    {
        ReadOnlyCollection<ModelBone> bones;
        ReadOnlyCollection<ModelMesh> meshes;

        internal Model()
        {
            ModelBone root = new ModelBone();
            bones = new ReadOnlyCollection<ModelBone>(new ModelBone[] { root });
            meshes = new ReadOnlyCollection<ModelMesh>(new ModelMesh[] { new ModelMesh(root) });
        }

        public ReadOnlyCollection<ModelBone> Bones
        {
            get { return bones; }
        }

        public ReadOnlyCollection<ModelMesh> Meshes
        {
            get { return meshes; }
        }

        /// <summary>
        /// Each bone's transform relative to the model: the one bone sits at the model's origin.
        /// </summary>
        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            for (int i = 0; i < bones.Count; i++)
            {
                destinationBoneTransforms[i] = Matrix.Identity;
            }
        }
    }

    public class ModelBone
    {
        public int Index
        {
            get { return 0; }
        }
    }

    public class ModelMesh
    {
        ModelBone parentBone;
        ReadOnlyCollection<ModelMeshPart> meshParts;

        internal ModelMesh(ModelBone parentBone)
        {
            this.parentBone = parentBone;
            meshParts = new ReadOnlyCollection<ModelMeshPart>(new ModelMeshPart[] { new ModelMeshPart() });
        }

        public ModelBone ParentBone
        {
            get { return parentBone; }
        }

        public ReadOnlyCollection<ModelMeshPart> MeshParts
        {
            get { return meshParts; }
        }

        /// <summary>
        /// The effects of the mesh's parts, as they are now.
        /// </summary>
        public ReadOnlyCollection<Effect> Effects
        {
            get
            {
                List<Effect> effects = new List<Effect>();
                foreach (ModelMeshPart part in meshParts)
                {
                    effects.Add(part.Effect);
                }
                return effects.AsReadOnly();
            }
        }

        public void Draw()
        {
        }
    }

    public class ModelMeshPart
    {
        public Effect Effect = new BasicEffect();
    }
}
