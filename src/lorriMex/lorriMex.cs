/*
 * Static extension helpers for Unity objects. They build colors from 0–255 channels; adjust
 * GameObject transforms, activity, layers, parenting and name searches; and read and write shader
 * properties on materials, images, renderers and TMP text. They also wrap strings in rich-text
 * tags and wrap Instantiate and Destroy with null checks. The only shared state is a set of cached
 * shader property IDs. The material color getter and setter share one lookup order (_Color, then
 * _TintColor, then _MainColor), and the material alpha helpers build on that order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

namespace lorriMex
{
    public static class RLib
    {   
        //色を変更
        public static Color SetAlpha(Color color, float alpha)
        {
            // Color is a struct, so only this copy changes; (1,0,0,1) with alpha 0.5 returns
            // (1,0,0,0.5).
            var col     = color;
            col.a       = alpha;
            return col;
        }

        /// <summary>
        /// Builds a color from 0–255 channels with alpha left at white's 1. The float divisor
        /// avoids integer division, so 255,128,0 gives (1, about 0.502, 0, 1). Inputs are not
        /// clamped, so values above 255 give channels above 1.
        /// </summary>
        public static Color SetColor(int r, int g, int b)
        {
            var col     = Color.white;
            col.r       = r / 255.0f;
            col.g       = g / 255.0f;
            col.b       = b / 255.0f;
            return col;
        }

        /// <summary>
        /// Same as the three-channel form, but alpha is also on the 0–255 scale, so 128 gives about
        /// 0.502.
        /// </summary>
        public static Color SetColor(int r, int g, int b, int a)
        {
            var col     = Color.white;
            col.r       = r / 255.0f;
            col.g       = g / 255.0f;
            col.b       = b / 255.0f;
            col.a       = a / 255.0f;
            return col;
        }

        /// <summary>
        /// The receiver's own channels are not read: the result is built from white and the
        /// arguments only, with alpha taken as given on the 0–1 scale.
        /// </summary>
        public static Color SetColor(this Color self, int r, int g, int b, float a)
        {
            var col     = Color.white;
            col.r       = r / 255.0f;
            col.g       = g / 255.0f;
            col.b       = b / 255.0f;
            col.a       = a;
            return col;
        }

        /// <summary>
        /// Same channel scaling as SetColor, built through the constructor with alpha fixed at 1.
        /// </summary>
        public static Color NewColor(int r, int g, int b)
        {
            return new Color(r / 255.0f, g / 255.0f, b / 255.0f, 1.0f);
        }

        /// <summary>
        /// Alpha here is on the 0–1 scale, unlike the 0–255 channels.
        /// </summary>
        public static Color NewColor(int r, int g, int b, float a)
        {
            return new Color(r / 255.0f, g / 255.0f, b / 255.0f, a);
        }

        //Active
        public static bool GetSelfActive(this GameObject self)
        {
            return self.activeSelf;
        }

        /// <summary>
        /// Reads activeSelf, the object's own flag, not activeInHierarchy, so a child under an
        /// inactive parent still compares its own flag. SetActive runs only when that flag differs.
        /// </summary>
        public static void SetSelfActive(this GameObject self, bool bActive)
        {
            if (self.activeSelf != bActive) {
                self.SetActive(bActive);
            }
        }

        //座標を設定
        public static void SetLocalPosition(this GameObject self, float fPosX, float fPosY, float fPosZ)
        {
            var cPos = self.transform.localPosition;

            // Exact float comparison: the write is skipped only when all three axes already equal
            // the arguments exactly.
            if (cPos.x == fPosX && cPos.y == fPosY && cPos.z == fPosZ) {
                return;
            }

            cPos.x = fPosX;
            cPos.y = fPosY;
            cPos.z = fPosZ;

            self.transform.localPosition = cPos;
        }

        public static void SetLocalPosition(this GameObject self, Vector3 vec)
        {
            // Unity's Vector3 inequality is approximate, so a target within about 1e-5 of the
            // current position counts as equal and is not written.
            if (self.transform.localPosition != vec) {
                self.transform.localPosition = vec;
            }
        }

        public static void SetLocalPositionX(this GameObject self, float fPosX)
        {
            // Replaces one axis and keeps the others; unlike SetLocalPosition, this always writes,
            // even when the value is unchanged.
            Vector3 position = self.transform.localPosition;
            position.x = fPosX;
            self.transform.localPosition = position;
        }

        public static void SetLocalPositionY(this GameObject self, float fPosY)
        {
            Vector3 position = self.transform.localPosition;
            position.y = fPosY;
            self.transform.localPosition = position;
        }

        public static void SetLocalPositionZ(this GameObject self, float fPosZ)
        {
            Vector3 position = self.transform.localPosition;
            position.z = fPosZ;
            self.transform.localPosition = position;
        }

        //座標を加算
        public static void AddLocalPosition(this GameObject self, float fPosX, float fPosY, float fPosZ)
        {
            // Offsets are added in the parent's space, e.g. (1,2,3) plus (0,1,0) gives (1,3,3).
            var cPos    = self.transform.localPosition;
            cPos.x      += fPosX;
            cPos.y      += fPosY;
            cPos.z      += fPosZ;
            self.transform.localPosition = cPos;
        }

        public static void AddLocalPosition(this GameObject self, Vector3 vec)
        {
            self.transform.localPosition += vec;
        }

        public static void AddLocalPositionX(this GameObject self, float fPosX)
        {
            var cPos    = self.transform.localPosition; 
            cPos.x      += fPosX;
            self.transform.localPosition = cPos;
        }

        public static void AddLocalPositionY(this GameObject self, float fPosY)
        {
            var cPos    = self.transform.localPosition;
            cPos.y      += fPosY;
            self.transform.localPosition = cPos;
        }

        public static void AddLocalPositionZ(this GameObject self, float fPosZ)
        {
            var cPos = self.transform.localPosition;
            cPos.z += fPosZ;
            self.transform.localPosition = cPos;
        }

        //Vector3
        public static bool Vector3Lerp(this GameObject self, GameObject pTarget, float speed, float add_pos_y = 0.0f, float distanceMin = 1.0f)
        {
            if (pTarget==null) {return true;}

            var TargetPosition  = pTarget.transform.position;
            if (add_pos_y!=0.0f) {
                // Raises or lowers the aim point, e.g. to stop above the target rather than at its
                // pivot.
                TargetPosition.y    += add_pos_y;
            }

            // 一定以下になったら止める.
            if (Vector3.Distance(self.transform.position, TargetPosition) < distanceMin) {
                return true;
            }
            // Moves a fraction Time.deltaTime * speed of the remaining gap: speed 5 at 0.02 s
            // gives 0.1, so an object 10 units away ends 9 units away. Vector3.Lerp clamps the
            // fraction to 1, so a large product snaps straight to the target.
            self.transform.position = Vector3.Lerp(self.transform.position, TargetPosition, Time.deltaTime * speed);
            return false;
        }

        /// <summary>
        /// Vector overload with the same stop rule; TargetPosition is a struct parameter, so adding
        /// ay never changes the caller's vector.
        /// </summary>
        public static bool Vector3Lerp(this GameObject self, Vector3 TargetPosition, float speed, float ay = 0.0f, float distanceMin = 1.0f)
        {
            if (ay!=0.0f) {
                TargetPosition.y    += ay;
            }

            // 一定以下になったら止める.
            if (Vector3.Distance(self.transform.position, TargetPosition) < distanceMin) {
                return true;
            }
            self.transform.position = Vector3.Lerp(self.transform.position, TargetPosition, Time.deltaTime * speed); 
            return false;
        }

        public static bool Vector3LerpLocal(this GameObject self, GameObject pTarget, float speed, float ay = 0.0f, float distanceMin = 1.0f)
        {
            if (pTarget==null) {return true;}

            // Both positions are local, each relative to its own parent, and they are compared and
            // interpolated as they are.
            var TargetPosition  = pTarget.transform.localPosition;
            if (ay!=0.0f) {
                TargetPosition.y    += ay;
            }

            // 一定以下になったら止める.
            if (Vector3.Distance(self.transform.localPosition, TargetPosition) < distanceMin) {
                return true;
            }
            self.transform.localPosition = Vector3.Lerp(self.transform.localPosition, TargetPosition, Time.deltaTime * speed);
            return false;
        }

        /// <summary>
        /// Local-space variant taking a vector, which is read as a localPosition of this object.
        /// </summary>
        public static bool Vector3LerpLocal(this GameObject self, Vector3 TargetPosition, float speed, float ay = 0.0f, float distanceMin = 1.0f)
        {
            if (ay!=0.0f) {
                TargetPosition.y    += ay;
            }

            // 一定以下になったら止める.
            if (Vector3.Distance(self.transform.localPosition, TargetPosition) < distanceMin) {
                return true;
            }
            self.transform.localPosition = Vector3.Lerp(self.transform.localPosition, TargetPosition, Time.deltaTime * speed); 
            return false;
        }
        
        //Scaleを設定
        public static void SetLocalScale(this GameObject self, float fScaleX, float fScaleY, float fScaleZ)
        {
            // Same exact-match skip as SetLocalPosition, applied to localScale.
            var cPos = self.transform.localScale;

            if (cPos.x == fScaleX && cPos.y == fScaleY && cPos.z == fScaleZ) {
                return;
            }

            cPos.x = fScaleX;
            cPos.y = fScaleY;
            cPos.z = fScaleZ;

            self.transform.localScale = cPos;
        }

        public static void SetLocalScale(this GameObject self, Vector3 vec)
        {
            // Approximate Vector3 comparison, as in the vector form of SetLocalPosition.
            if (self.transform.localScale != vec) {
                self.transform.localScale = vec;
            }
        }

        //Rotを設定
        public static void SetLocalEulerAngles(this GameObject self, float fRotX, float fRotY, float fRotZ)
        {
            // Always writes; Unity stores the result as a rotation, so reading localEulerAngles
            // back can return equivalent values in 0–360, such as 350 for -10.
            var cRot = self.transform.localEulerAngles;
            cRot.x = fRotX;
            cRot.y = fRotY;
            cRot.z = fRotZ;
            self.transform.localEulerAngles = cRot;
        }

        public static void SetLocalEulerAngles(this GameObject self, Vector3 vec)
        {
            self.transform.localEulerAngles = vec;
        }

        public static void SetLocalRotation(this GameObject self, Quaternion quaternion)
        {
            self.transform.localRotation = quaternion;
        }

        //FindDeep
        public static Transform FindDeep(this GameObject self, string name, bool includeInactive = false)
        {
            // GetComponentsInChildren includes this object's own Transform, so self can be
            // returned; inactive objects are searched only when includeInactive is true.
            var tf_array    = self.GetComponentsInChildren<Transform>(includeInactive);
            if(tf_array == null) { return null; }

            var tf_max      = tf_array.Length;
            for(var i = 0; i < tf_max; ++i) {
                var tf      = tf_array[i];
                // Exact, case-sensitive name match; when names repeat, the first match in array
                // order wins.
                if(tf.name == name) { return tf; }
            }
            return null;
        }

        /// <summary>
        /// Same search as FindDeep, returning the GameObject instead of the Transform.
        /// </summary>
        public static GameObject FindDeepGameObject(this GameObject self, string name, bool includeInactive = false)
        {
            var tf_array    = self.GetComponentsInChildren<Transform >(includeInactive);
            if(tf_array==null) { return null; }

            var tf_max      = tf_array.Length;
            for(var i = 0; i < tf_max; ++i) {
                var tf      = tf_array[i];
                if(tf.name == name) { return tf.gameObject; }
            }
            return null;
        }

        public static GameObject FindDeepGameObjectIndex(this GameObject self, string name, bool includeInactive = false)
        {
            var tf_array    = self.GetComponentsInChildren<Transform >(includeInactive);
            if(tf_array == null) { return null; }

            var tf_max      = tf_array.Length;
            for(var i = 0; i < tf_max; ++i) {
                var tf      = tf_array[i];
                // Substring match rather than equality: searching "Arm" finds "LeftArm_01".
                // String.IndexOf with a string argument compares using the current culture.
                if(tf.name.IndexOf(name) != -1)
                {
                    return tf.gameObject;
                }
            }
            return null;
        }
        
        //SetParent
        public static void SetParent(this GameObject self, GameObject parent)
        {
            // A null parent detaches the object to the scene root, but only if it currently has a
            // parent.
            if (parent == null) {
                if (self.transform.parent != null) {
                    self.transform.SetParent(null);
                }
            }
            else {
                // Delegates to the Transform overload, which skips reparenting when the parent is
                // already this one.
                SetParent(self, parent.transform);
            }
        }

        public static void SetParent(this GameObject self, Transform parent)
        {
            if(self.transform.parent != parent) { 
                // Transform.SetParent with one argument keeps the world position, so the local
                // position changes to match the new parent.
                self.transform.SetParent(parent);
            }
        }

        //Layer
        public static void SetLayer(this GameObject self, string layerName)
        {
            self.layer = LayerMask.NameToLayer(layerName);
        }

        public static void SetLayerRecursively(this GameObject self, int layer, bool includeInactive = false)
        {
            self.layer = layer;

            // The array holds this object and every descendant at any depth, active ones only
            // unless includeInactive is true.
            var transs = self.GetComponentsInChildren<Transform>( includeInactive );
            if( transs == null ){ return; }
            
            var numTransforms = transs.Length;
            for (int i=0; i<numTransforms; ++i) {
                // The array contains this object's own Transform, so skipping it keeps the method
                // from calling itself on the same object forever.
                if(transs[i].gameObject == self){ continue; }
                transs[i].gameObject.SetLayerRecursively(layer, includeInactive);
            }
        }

        public static void SetLayerRecursively(this GameObject self, string layerName, bool includeInactive = false)
        {
            // Resolves the name to an index once, then recurses with the index.
            self.SetLayerRecursively(LayerMask.NameToLayer(layerName), includeInactive);
        }

        //Image
        //アルファ値を変更
        public static void SetFadeAlpha(this Image self, float _alpha)
        {
            // Writes the shader float _Fade on the Image's material with no HasProperty check, so
            // it matters only for shaders that read _Fade.
            self.material.SetFloat("_Fade", _alpha);
        }
        
        //カラーを変更
        public static void SetFadeColor(this Image self, Color _color)
        {
            // Sets the material's _Color, which is separate from the Image's own color field that
            // SetAlpha and SetColor below change.
            self.material.SetColor("_Color", _color);
        }

        //色を変更
        public static void SetAlpha(this Image self, float alpha)
        {
            // Image.color is a struct property, so it must be copied, changed and assigned back;
            // writing self.color.a directly does not compile.
            var col     = self.color;
            col.a       = alpha;
            self.color  = col;
        }

        public static void SetColor(this Image self, int r, int g, int b)
        {
            // Keeps the current alpha and replaces only the channels, scaled from 0–255.
            var col     = self.color;
            col.r       = r / 255.0f;
            col.g       = g / 255.0f;
            col.b       = b / 255.0f;
            self.color  = col;
        }

        public static void SetColor(this Image self, int r, int g, int b, float a)
        {
            var col     = self.color;
            col.r       = r / 255.0f;
            col.g       = g / 255.0f;
            col.b       = b / 255.0f;
            col.a       = a;
            self.color  = col;
        }

        //List
        public static string ToStringList<T>(this List<T> self, string tokn=", ")
        {
            // Joins items with tokn between them and none at the end: [1,2,3] gives "1, 2, 3" and
            // an empty list gives an empty string. A null item throws on ToString.
            var str = "";
            for(int i=0; i<self.Count; ++i) {
                str += self[i].ToString();
                if (i!=self.Count-1) {
                    str += tokn;
                }
            }
            return str;
        }

        public static void AddEx<T>(this List<T> self, T item)
        {
            self.Add(item);
        }
        
        //Material
        static readonly int m_Color                 = Shader.PropertyToID("_Color");
        public static Color GetColor(this Material self)
        {
            // Lookup order shared with SetColor: _Color, then _TintColor, then _MainColor. With
            // none of them the result is Color.clear, so alpha reads as 0.
            if(self.HasProperty(m_Color)) {
                return self.color;
            }
            if(self.HasProperty((m_TintColor))) {
                return self.GetColor(m_TintColor);
            }
            if(self.HasProperty(m_MainColor)) {
                return self.GetColor(m_MainColor);
            }
            return Color.clear;
        }

        public static void SetColor(this Material self, Color color)
        {
            // Writes only the first property found in that order; a material with none of them is
            // left as is.
            if(self.HasProperty(m_Color))
            {
                self.color = color;
                return;
            }
            if(self.HasProperty(m_TintColor)) {
                self.SetColor(m_TintColor, color);
                return;
            }
            if(self.HasProperty(m_MainColor)) {
                self.SetColor(m_MainColor, color);
            }
        }

        static readonly int m_MainColor         = Shader.PropertyToID("_MainColor");
        static readonly int m_MainColorPower    = Shader.PropertyToID("_MaiColPo");
        static readonly int m_TintColor         = Shader.PropertyToID("_TintColor");
        /// <summary>
        /// Writes _TintColor only, without the _Color or _MainColor fallback that SetColor uses.
        /// </summary>
        public static void SetTintColor(this Material self, Color color)
        {
            if(self.HasProperty(m_TintColor)) {
                self.SetColor(m_TintColor, color);
            }
        }
        
        static readonly int m_Opacity       = Shader.PropertyToID("_Opacity");
        public static float GetAlpha(this Material self)
        {
            // A float _Opacity takes precedence over any color alpha.
            if(self.HasProperty(m_Opacity)) {
                return self.GetFloat(m_Opacity);
            }
            return GetColor(self).a;
        }

        public static void SetAlpha(this Material self, float alpha)
        {
            // Clamped to 0–1, e.g. 1.3 becomes 1 and -0.2 becomes 0.
            if(alpha<0.0f){ alpha = 0.0f; }
            if(alpha>1.0f){ alpha = 1.0f; }

            if(self.HasProperty(m_Opacity)) {
                self.SetFloat(m_Opacity, alpha); return;
            }
            
            // Without _Opacity, this reads the color through the shared fallback order, replaces
            // alpha and writes back to the same property, keeping red, green and blue.
            var col     = GetColor(self);
                col.a   = alpha;
            SetColor(self, col);
        }

        static readonly int m_HighlightColor            = Shader.PropertyToID("_HighlightColor");
        static readonly int m_HighlightColorPower       = Shader.PropertyToID("_HighlightColorPower");
        /// <summary>
        /// Returns Color.clear when the shader lacks _HighlightColor, so that case cannot be told
        /// apart from a stored transparent black.
        /// </summary>
        public static Color GetHighlightColor(this Material self)
        {
            // Reads _HighlightColor when the shader has it.
            if(self.HasProperty(m_HighlightColor)) {
                return self.GetColor(m_HighlightColor);
            }
            return Color.clear;
        }

        public static void SetHighlightColor(this Material self, Color color)
        {
            if(self.HasProperty(m_HighlightColor)) {
                self.SetColor(m_HighlightColor, color);
            }
        }

        public static float GetMainColorPower(this Material self)
        {
            // Returns 0 when the property is absent, the same value as a stored 0.
            if(self.HasProperty(m_MainColorPower)) {
                return self.GetFloat(m_MainColorPower);
            }
            return 0.0f;
        }

        public static void SetMainColorPower(this Material self, float alpha)
        {
            if(self.HasProperty(m_MainColorPower)) {
                self.SetFloat(m_MainColorPower, alpha); return;
            }
        }

        public static float GetHighlightColorPower(this Material self)
        {
            if(self.HasProperty(m_HighlightColorPower)) {
                return self.GetFloat(m_HighlightColorPower);
            }
            return 0.0f;
        }

        public static void SetHighlightColorPower(this Material self, float alpha)
        {
            if(self.HasProperty(m_HighlightColorPower)) {
                self.SetFloat(m_HighlightColorPower, alpha);
            }
        }

        static readonly int m_OutListColor = Shader.PropertyToID("_OutlineColor");
        public static void SetOutLineColor(this Material self, Color color)
        {
            if (self.HasProperty(m_OutListColor)) {
                self.SetColor(m_OutListColor, color);
            }
        }

        static readonly int m_OutLineWidth = Shader.PropertyToID("_OutlineWidth");
        public static void SetOutLineWidth(this Material self, float width)
        {
            if (self.HasProperty(m_OutLineWidth)) {
                self.SetFloat(m_OutLineWidth, width);
            }
        }

        static readonly int m_ZWrite = Shader.PropertyToID("_ZWrite");
        public static void SetZWrite(this Material self, int param)
        {
            // Set as an int, and only when the shader declares _ZWrite; other shaders are left
            // unchanged.
            if (self.HasProperty(m_ZWrite)) {
                self.SetInt(m_ZWrite, param);
            }
        }

        //Instantiate
        public static Object Instantiate(Object original)
        {
            // These wrappers forward straight to Object.Instantiate; the generic ones return the
            // clone already typed as T.
            return Object.Instantiate(original);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Object.Instantiate(original, parent);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Object.Instantiate(original, parent, instantiateInWorldSpace);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Object.Instantiate(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Object.Instantiate(original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Object.Instantiate(original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return Object.Instantiate(original, parent, instantiateInWorldSpace);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Object.Instantiate(original, position, rotation);
        }
        
        //Destroy
        public static void Destroy(Object dobje, float delay = 0.0f)
        {
            // Unity's == null is also true for objects already destroyed, so those are skipped.
            // Delay is in seconds, and destruction happens no earlier than the end of the current
            // frame.
            if (dobje == null) {
                return;
            }
            Object.Destroy(dobje, delay);
        }

        /// <summary>
        /// GameObject overload with the same behaviour; overload resolution picks it for GameObject
        /// arguments.
        /// </summary>
        public static void Destroy(GameObject dobje, float delay = 0.0f)
        {
            if (dobje == null) {
                return;
            }
            Object.Destroy(dobje, delay);
        }

        /// <summary>
        /// Destroys at once rather than at the end of the frame; unless allowDestroyingAssets is
        /// true, Unity refuses to destroy assets.
        /// </summary>
        public static void DestroyImmediate(Object dobje, bool allowDestroyingAssets = false)
        {
            if (dobje == null) {
                return;
            }
            Object.DestroyImmediate(dobje, allowDestroyingAssets);
        }

        public static void DestroyImmediate(GameObject dobje, bool allowDestroyingAssets = false)
        {
            if(dobje == null) {
                return;
            }
            Object.DestroyImmediate(dobje, allowDestroyingAssets);
        }

        public static void DestroyImmediate(Mesh dobje, bool allowDestroyingAssets = false)
        {
            if(dobje == null) {
                return;
            }
            Object.DestroyImmediate(dobje, allowDestroyingAssets);
        }
        
        //Renderer
        public static void SetOutLineColor(this Renderer self, Color color)
        {
            // Reading materials or material gives this renderer its own material instances, so the
            // change stays off the shared assets. Zero or one slot goes through material, with a
            // null check for the empty case; with more slots, each one is updated.
            if (self.materials.Length <= 1) {
                if(self.material != null) {
                    self.material.SetOutLineColor(color);
                }
            }
            else {
                // The array holds the renderer's own instances, so changing each element takes
                // effect without assigning the array back.
                var pMatArray = self.materials;
                for (int i=0; i < pMatArray.Length; i++)
                {
                    pMatArray[i].SetOutLineColor(color); 
                }
            }
        }

        public static void SetOutLineWidth(this Renderer self, float width)
        {
            if (self.materials.Length <= 1) {
                if (self.material != null) {
                    self.material.SetOutLineWidth(width);
                }
            }
            else {
                var pMatArray = self.materials;
                for (int i=0; i<pMatArray.Length; i++) {
                    pMatArray[i].SetOutLineWidth(width);
                }
            }
        }

        public static void SetRenderQueue(this Renderer self, int param)
        {
            // Same slot handling as SetOutLineColor, setting renderQueue on each instance.
            if (self.materials.Length <= 1) {
                if (self.material != null) {
                    self.material.renderQueue = param;
                }
            }
            else {
                var pMatArray = self.materials;
                for (int i=0; i<pMatArray.Length; i++) {
                    pMatArray[i].renderQueue = param;
                }
            }
        }

        //文字列フォーマット
        public static string Coloring(this string str, string color)
        {
            // Wraps the text in a rich-text color tag: "Hit".Coloring("red") gives
            // "<color=red>Hit</color>". The color may be a name or a hex string.
            return string.Format("<color={0}>{1}</color>", color, str);
        }

        public static string Red(this string str)
        {
            return str.Coloring("red");
        }

        public static string Green(this string str)
        {
            return str.Coloring("#c8ff64ff");
        }

        public static string Blue(this string str)
        {
            return str.Coloring("blue");
        }

        public static string Purple(this string str)
        {
            return str.Coloring("#ff00ffff");
        }

        public static string Scp(this string str)
        {
            return str.Coloring("#00ffffff");
        }

        public static string Resource(this string str)
        {
            return str.Coloring("#ff00ffff");
        }

        public static string Error(this string str)
        {
            return str.Coloring("#ff8000ff");
        }

        public static string Resize(this string str, int size)
        {
            // E.g. "Title".Resize(24) gives "<size=24>Title</size>".
            return string.Format("<size={0}>{1}</size>", size, str);
        }

        public static string Bold(this string str)
        {
            // Tags nest when chained: "A".Bold().Red() gives "<color=red><b>A</b></color>".
            return string.Format("<b>{0}</b>", str);
        }

        public static string Italic(this string str)
        {
            return string.Format("<i>{0}</i>", str);
        }

        //TMP_Text
        public static void SetAlpha(this TextMeshProUGUI self, float alpha)
        {
            // TMP color is also a struct property, hence the copy, change and assign.
            var col     = self.color;
            col.a       = alpha;
            self.color  = col;
        }

        public static void SetColor(this TextMeshProUGUI self, int r, int g, int b)
        {
            var col     = self.color;
            col.r       = r / 255.0f;
            col.g       = g / 255.0f;
            col.b       = b / 255.0f;
            self.color  = col;
        }

        public static void SetColor(this TextMeshProUGUI self, int r, int g, int b, float a)
        {
            var col     = self.color;
            col.r       = r / 255.0f;
            col.g       = g / 255.0f;
            col.b       = b / 255.0f;
            col.a       = a;
            self.color  = col;
        }

        public static void SetColor(this TextMeshProUGUI self, Color set_color)
        {
            // Copies all four channels, so the result equals set_color.
            var col     = self.color;
            col.r       = set_color.r;
            col.g       = set_color.g;
            col.b       = set_color.b;
            col.a       = set_color.a;
            self.color  = col;
        }

        public static void SetText(this TextMeshProUGUI self, string str, bool sub_mesh_destroy=false)
        {
            // With sub_mesh_destroy set and exactly one child, that child is destroyed and the
            // text is cleared before the new text is set. Destroy is deferred, so the child still
            // exists until the end of the frame.
            if(sub_mesh_destroy && self.transform.childCount==1)
            {
                RLib.Destroy(self.transform.GetChild(0).gameObject);
                WrappingText.SetTextEx(self, "", self.enabled);
            }
            // Both calls pass the component's enabled state through to WrappingText.SetTextEx.
            WrappingText.SetTextEx(self, str, self.enabled);
        }
    }
}
