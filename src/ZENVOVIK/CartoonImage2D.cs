/*
 * Applies a shared fade level as the alpha of an Image or RawImage on the same object each frame.
 * It can also scale that image with a spline built from the low range value, the high one and 1.
 * Callers steer the fade through the setters and start the scale animation with
 * RestartScaleAnimation. The spline is built lazily and reused, and its x and y multiply the scale
 * captured at Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZENVOVIK {
    public class CartoonImage2D : MonoBehaviour {

        public bool scaleAnimation;
        /// <summary>
        /// Spline points are added in the order x, then y, then 1, each as a uniform factor on the
        /// base scale.
        /// </summary>
        public Vector2 scaleAnimationRange = new Vector2(0.5f, 1.5f);
        public float scaleAnimationSpeed = 2000f;

        private Image imageComponent;
        private RawImage rawImageComponent;
        private GenericSplineFunction scaleSpline;
        /// <summary>
        /// When both image types are present, the RawImage scale, read last in Start, is the one
        /// used.
        /// </summary>
        private Vector3 baseScale = Vector3.zero;

        private float fading = 1f;

        void Start() {
            imageComponent = GetComponent<Image>();
            rawImageComponent = GetComponent<RawImage>();

            if (imageComponent) {
                baseScale = imageComponent.rectTransform.localScale;
            }

            if (rawImageComponent) {
                baseScale = rawImageComponent.rectTransform.localScale;
            }
        }

        public Image GetImageComponent() {
            return imageComponent;
        }

        /// <summary>
        /// Stores the value as given; only IncreaseFading and DecreaseFading clamp to 0..1, so 0.8
        /// plus 0.5 becomes 1 there.
        /// </summary>
        public void SetFading(float f) {
            fading = f;
        }

        public float GetFading() {
            return fading;
        }

        public void IncreaseFading(float f) {
            fading += f;

            if (fading >= 1f) {
                fading = 1f;
            }
        }

        public void DecreaseFading(float f) {
            fading -= f;

            if (fading <= 0f) {
                fading = 0f;
            }
        }

        void CreateScaleAnimationSpline() {
            // Built only once, so later changes to scaleAnimationRange or the component's state
            // don't reach an existing spline.
            if (scaleSpline == null) {
                scaleSpline = new GenericSplineFunction();

                scaleSpline.AddPoint(scaleAnimationRange.x * Vector3.one, false);
                scaleSpline.AddPoint(scaleAnimationRange.y * Vector3.one, false);
                scaleSpline.AddPoint(Vector3.one, true);

                scaleSpline.ForceEnd();
            }
        }

        public void RestartScaleAnimation() {
            // Does nothing unless scaleAnimation is on, and builds the spline first if Update has
            // not yet done so.
            if (scaleAnimation) {
                CreateScaleAnimationSpline();
                scaleSpline.Restart();
            }
        }

        void Update() {
            if (imageComponent) {
                Color c = imageComponent.color;
                // Alpha is rewritten every frame, so any colour change made elsewhere keeps its
                // RGB but loses its alpha to fading.
                c.a = fading;
                imageComponent.color = c;

                if (scaleAnimation) {
                    CreateScaleAnimationSpline();
                    scaleSpline.UpdateUntilEnd(scaleAnimationSpeed * Time.deltaTime);
                    // The spline step is scaled by frame time so scaleAnimationSpeed is per
                    // second, and z is pinned to 1 whatever the base scale.
                    imageComponent.rectTransform.localScale = new Vector3(scaleSpline.GetActualPoint().x * baseScale.x,
                                                                        scaleSpline.GetActualPoint().y * baseScale.y, 1f);
                }
            }

            if (rawImageComponent) {
                Color c = rawImageComponent.color;
                c.a = fading;
                rawImageComponent.color = c;

                if (scaleAnimation) {
                    CreateScaleAnimationSpline();
                    scaleSpline.UpdateUntilEnd(scaleAnimationSpeed * Time.deltaTime);
                    rawImageComponent.rectTransform.localScale = new Vector3(scaleSpline.GetActualPoint().x * baseScale.x,
                                                                        scaleSpline.GetActualPoint().y * baseScale.y, 1f);
                }
            }
        }
    }
}
