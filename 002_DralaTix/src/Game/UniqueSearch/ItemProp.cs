/*
 * Holds one visual variant of a search item, a Shape with its sprite plus texture, color, rotation
 * type and start rotation, and compares variants for the level builder.
 */
using UnityEngine;

namespace DralaTix.Game.UniqueSearch
{
    public class ItemProp
    {
        public Shape _Shape;
        public Sprite Shape;
        public Sprite Texture;
        public Color Color;
        public RotationType RotationType;
        public int StartRotation;

        public ItemProp(Shape _shape, Sprite shape, Sprite texture, Color color, RotationType rotationType, int startRotation)
        {
            this._Shape = _shape;
            Shape = shape;
            Texture = texture;
            Color = color;
            RotationType = rotationType;
            StartRotation = startRotation;
        }

        /// <summary>
        /// Compares the sprite rather than the Shape object, so Scale plays no part.
        /// </summary>
        public bool IsSame(ItemProp other)
        {
            if (Shape == other.Shape && Texture == other.Texture && Color == other.Color && RotationType == other.RotationType && StartRotation == other.StartRotation)
                return true;
            return false;
        }

        /// <summary>
        /// With equal sprites it counts how many of the four other fields are equal. With different
        /// sprites it counts 1 plus equal color and texture. For example, same sprite, texture and
        /// color but other rotations gives 2.
        /// </summary>
        public int GetDifferenceCount(ItemProp other)
        {
            int difCount = 0;

            if (Shape == other.Shape)
            {
                if (Texture == other.Texture)
                    difCount++;

                if (Color == other.Color)
                    difCount++;

                if (RotationType == other.RotationType)
                    difCount++;

                if (StartRotation == other.StartRotation)
                    difCount++;
            }
            else
            {
                difCount++;

                if (Color == other.Color)
                    difCount++;

                if (Texture == other.Texture)
                    difCount++;
            }
            return difCount;
        }
    }
}
