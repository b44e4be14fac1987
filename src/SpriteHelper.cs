/*
 * Extension methods on Sprite that give its size in world units or pixels, and the UV coordinates
 * of its region inside its texture. All UV overloads use the same mapping: the pixel position of
 * textureRect plus textureRectOffset, divided by the texture's width or height. The nine-slice
 * overloads also derive inner cut lines from sprite.border, and the last overload moves those
 * lines inward by fractions of the gap between them. When the sprite has no texture, the UV
 * methods write nothing and the bool overloads return false. No state is shared between calls.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

//--------------------------------------------------------------------------------------
/// とりあえず便利だったやつかき集め。
/// UnityEngine.Sprite
/// Extension
//--------------------------------------------------------------------------------------
static public class SpriteHelper
{
    //--------------------------------------------------------------------------------------
    /// スプライトの横幅を取得
    //-------------------------------------------------------------------------------------- 
    static public float GetWidth(this UnityEngine.Sprite sprite)
    {
        // bounds are in world units, so this is the width in units, not pixels.
        return sprite.bounds.size.x;
    }

    //--------------------------------------------------------------------------------------
    /// スプライトの縦幅を取得
    //-------------------------------------------------------------------------------------- 
    static public float GetHeight(this UnityEngine.Sprite sprite)
    {
        return sprite.bounds.size.y;
    }

    //--------------------------------------------------------------------------------------
    /// ピクセル単位でスプライトの横幅を取得
    //-------------------------------------------------------------------------------------- 
    static public float GetWidthInPixels(this UnityEngine.Sprite sprite)
    {
        // Converts units back to pixels. For example, a width of 2.56 units at 100 pixelsPerUnit
        // gives 256.
        return sprite.bounds.size.x * sprite.pixelsPerUnit;
    }

    //--------------------------------------------------------------------------------------
    /// ピクセル単位でスプライトの縦幅を取得
    //-------------------------------------------------------------------------------------- 
    static public float GetHeightInPixels(this UnityEngine.Sprite sprite)
    {
        return sprite.bounds.size.y * sprite.pixelsPerUnit;
    }

    //--------------------------------------------------------------------------------------
    /// UVを取得。
    //-------------------------------------------------------------------------------------- 
    static public Vector2[] GetUVs(this UnityEngine.Sprite sprite)
    {
        // If the texture is null, all four entries stay (0,0).
        Vector2[] uvs = new Vector2[4];

        Texture texture = sprite.texture;
        if(texture != null)
        {
            Rect rect = sprite.textureRect;
            Vector2 offset = sprite.textureRectOffset;

            // Normalizes the pixel position to 0..1. For example, rect.x 64 with offset.x 0 on a
            // 256-wide texture gives 0.25.
            var ut_left = (rect.x + offset.x) / texture.width;
            var ut_bottom = (rect.y + offset.y) / texture.height;
            // The right edge is the left edge plus the normalized rect width. For example, 0.25 +
            // 128/256 = 0.75.
            var ut_right = ut_left + rect.width / texture.width;
            var ut_top = ut_bottom + rect.height / texture.height;

            // The corner order is bottom-left, top-left, bottom-right, top-right.
            uvs[0] = new Vector2(ut_left, ut_bottom);
            uvs[1] = new Vector2(ut_left, ut_top);
            uvs[2] = new Vector2(ut_right, ut_bottom);
            uvs[3] = new Vector2(ut_right, ut_top);
        }

        return uvs;
    }

    //--------------------------------------------------------------------------------------
    /// UV情報取得
    /// @param  uvs 格納先
    //--------------------------------------------------------------------------------------
    static public void GetUVs(this UnityEngine.Sprite sprite, Vector2[] uvs)
    {
        // Writes into the caller's array in place, so the array must be non-null and hold at least
        // four elements. With no texture, the array is left as it was.
        Texture texture = sprite.texture;
        if (texture != null)
        {
            Rect rect = sprite.textureRect;
            Vector2 offset = sprite.textureRectOffset;

            var ut_left = (rect.x + offset.x) / texture.width;
            var ut_bottom = (rect.y + offset.y) / texture.height;
            var ut_right = ut_left + rect.width / texture.width;
            var ut_top = ut_bottom + rect.height / texture.height;

            // Uses the same corner order as the array-returning overload.
            uvs[0].x = ut_left;
            uvs[0].y = ut_bottom;
            uvs[1].x = ut_left;
            uvs[1].y = ut_top;
            uvs[2].x = ut_right;
            uvs[2].y = ut_bottom;
            uvs[3].x = ut_right;
            uvs[3].y = ut_top;
        }
    }

    //--------------------------------------------------------------------------------------
    /// UVを直接取得
    //--------------------------------------------------------------------------------------
    static public bool GetUVs(this UnityEngine.Sprite sprite, ref float uvLeft, ref float uvTop, ref float uvRight, ref float uvBottom)
    {
        // Returns false and leaves every ref argument unchanged when the sprite has no texture.
        Texture texture = sprite.texture;
        if (texture != null)
        {
            Rect rect = sprite.textureRect;
            Vector2 offset = sprite.textureRectOffset;

            uvLeft = (rect.x + offset.x) / texture.width;
            uvRight = uvLeft + rect.width / texture.width;
            uvBottom = (rect.y + offset.y) / texture.height;
            uvTop = uvBottom + rect.height / texture.height;
            return true;
        }
        return false;
    }

    //--------------------------------------------------------------------------------------
    /// UVを直接取得
    /// @param  uvMiddle 四角形を九つに分割するuvの間隔の取得、Sliceで切っていなければ大きくて使えない
    //--------------------------------------------------------------------------------------
    static public bool GetUVs(this UnityEngine.Sprite sprite
    , ref float uvLeft, ref float uvTop, ref float uvRight, ref float uvBottom
    , ref float uvMiddle1, ref float uvMiddle2, ref float uvMiddle3, ref float uvMiddle4)
    {
        Texture texture = sprite.texture;
        if (texture != null)
        {
            Rect rect = sprite.textureRect;
            Vector2 offset = sprite.textureRectOffset;
            // In sprite.border, x is the left inset, y the bottom, z the right and w the top, all
            // in texture pixels.
            Vector4 border = sprite.border;

            uvLeft = (rect.x + offset.x) / texture.width;
            uvRight = uvLeft + rect.width / texture.width;
            uvBottom = (rect.y + offset.y) / texture.height;
            uvTop = uvBottom + rect.height / texture.height;
            // uvMiddle1 and uvMiddle2 are the horizontal cut lines (V) above the bottom border and
            // below the top border. uvMiddle3 and uvMiddle4 are the vertical cut lines (U). For
            // example, on a 256-high texture spanning V 0..1 with border.y and border.w of 32,
            // they are 0.125 and 0.875. With a zero border, each cut line equals its outer edge.
            uvMiddle1 = uvBottom + border.y / texture.height;
            uvMiddle2 = uvTop - (border.w / texture.height);
            uvMiddle3 = uvLeft + border.x / texture.width;
            uvMiddle4 = uvRight - (border.z / texture.width);
            return true;
        }
        return false;
    }

    //--------------------------------------------------------------------------------------
    /// UV値の中間地点をずらしてサイズ調整ができるように取得してあげるやつ
    /// 中間位置の指定はuv平面上でずらしたサイズの上限値を指定するように。
    /// @param  marginLeft,marginTop,marginRight,marginBottom 中間地点で指定できる数値の最大、左上右下の順
    /// @param  uvMiddle 四角形を九つに分割するuvの間隔の取得、Sliceで切っていなければ大きくて使えない
    //--------------------------------------------------------------------------------------
    static public bool GetUVs(this UnityEngine.Sprite sprite
        , float marginLeft, float marginTop, float marginRight, float marginBottom
        ,ref float uvLeft, ref float uvTop, ref float uvRight, ref float uvBottom
    , ref float uvMiddle1, ref float uvMiddle2, ref float uvMiddle3, ref float uvMiddle4)
    {
        Texture texture = sprite.texture;
        if (texture != null)
        {
            Rect rect = sprite.textureRect;
            Vector2 offset = sprite.textureRectOffset;
            // The outer edges and cut lines are computed exactly as in the previous overload, and
            // the margins are applied afterwards.
            Vector4 border = sprite.border;

            uvLeft = (rect.x + offset.x) / texture.width;
            uvRight = uvLeft + rect.width / texture.width;
            uvBottom = (rect.y + offset.y) / texture.height;
            uvTop = uvBottom + rect.height / texture.height;
            uvMiddle1 = uvBottom + border.y / texture.height;
            uvMiddle2 = uvTop - (border.w / texture.height);
            uvMiddle3 = uvLeft + border.x / texture.width;
            uvMiddle4 = uvRight - (border.z / texture.width);

            //uvの両端から指定して必要だけずらす
            var uvMiddleRangeX = uvMiddle4 - uvMiddle3;
            // Both ranges are taken before any shift, so each margin is a fraction of the original
            // gap and the order of the four adjustments does not matter.
            var uvMiddleRangeY = uvMiddle2 - uvMiddle1;

            // Only positive margins move a line, and zero or negative leaves it at the border. For
            // example, with uvMiddle3 0.125, uvMiddle4 0.875 and marginLeft 0.2, the range is 0.75
            // and uvMiddle3 becomes 0.125 + 0.15 = 0.275.
            if (marginLeft > 0f)
            {
                uvMiddle3 = uvMiddle3 + (marginLeft * uvMiddleRangeX);
            }
            if (marginRight > 0f)
            {
                // The right line moves left by the same rule. For example, marginRight 0.2 takes
                // uvMiddle4 from 0.875 to 0.725.
                uvMiddle4 = uvMiddle4 - (marginRight * uvMiddleRangeX);
            }
            if (marginBottom > 0f)
            {
                // The vertical margins work the same way on uvMiddleRangeY: bottom moves up and
                // top moves down.
                uvMiddle1 = uvMiddle1 + (marginBottom * uvMiddleRangeY);
            }
            if (marginTop > 0f)
            {
                uvMiddle2 = uvMiddle2 - (marginTop * uvMiddleRangeY);
            }
            return true;
        }
        return false;
    }
}
