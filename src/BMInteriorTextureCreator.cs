/*
 * Captures the interior view into a sprite once at startup, optionally blurring its upper half,
 * and then discards the live interior objects. Start hides the kitchen, renders the main camera
 * into a screen-sized render texture, copies that into a Texture2D, and scales a sprite of it to
 * fill the orthographic view. InitBlur builds a normalised weight mask, and GetBlurPixel applies
 * it to per-channel copies of the captured pixels. Afterwards the camera and active render texture
 * are restored and the kitchen is shown again.
 */
using UnityEngine;

namespace GalleNo.FoodTruck {
    public class BMInteriorTextureCreator : MonoBehaviour {
        public GameObject kitchen;
        public GameObject interior;
        public GameObject interiorRenderer;

        public int blurRadius = 5;

        private AnimationCurve blurCurve = AnimationCurve.EaseInOut(0, 1, 1, 0);

        private Camera camera;

        private float[,] blurMask;

        private int maskCenterX;
        private int maskCenterY;

        private float[,] textureR;
        private float[,] textureG;
        private float[,] textureB;

        void Start() {
            camera = Camera.main;
            kitchen.SetActive(false);
            interior.SetActive(true);

            RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
            renderTexture.Create();

            camera.targetTexture = renderTexture;
            camera.Render();
            // ReadPixels reads from the active render texture, so it has to be set before the copy
            // below.
            RenderTexture.active = renderTexture;

            Texture2D textureInterior = new Texture2D(renderTexture.width, renderTexture.height);
            textureInterior.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
            textureInterior.Apply();

            // A radius of 1 or less skips blurring and uses the raw capture.
            if (blurRadius > 1) {
                InitBlur();

                int width = textureInterior.width;
                int height = textureInterior.height;

                textureR = new float[width, height];
                textureG = new float[width, height];
                textureB = new float[width, height];

                // Only rows from half height upward are copied and blurred, so on a 1080-pixel
                // screen that is rows 540 to 1079.
                int pyMin = (int)(height * 0.5F);

                for (int px = 0; px < width; ++px) {
                    for (int py = pyMin; py < height; ++py) {
                        Color pixel = textureInterior.GetPixel(px, py);
                        textureR[px, py] = pixel.r;
                        textureG[px, py] = pixel.g;
                        textureB[px, py] = pixel.b;
                    }
                }

                Texture2D textureInteriorBleared = new Texture2D(width, height);

                for (int px = 0; px < width; ++px) {
                    for (int py = pyMin; py < height; ++py) {
                        textureInteriorBleared.SetPixel(px, py, GetBlurPixel(px, py, width, height));
                    }
                }

                textureInteriorBleared.Apply();
                textureInterior = textureInteriorBleared;
            }

            interiorRenderer.transform.localScale = new Vector3(1, 1, 1);

            Sprite spriteInterior = Sprite.Create(textureInterior, new Rect(0, 0, renderTexture.width, renderTexture.height), new Vector2(0.5F, 0.5F));
            SpriteRenderer interiorSpriteRenderer = interiorRenderer.GetComponent<SpriteRenderer>();
            interiorSpriteRenderer.sprite = spriteInterior;

            // Scales the sprite to cover the orthographic view: size 5 on a 1920 × 1080 screen
            // gives 10 units high and 10 / 1080 × 1920 ≈ 17.8 wide.
            float cameraHeight = camera.orthographicSize * 2;
            float cameraWidth = cameraHeight / Screen.height * Screen.width;
            interiorRenderer.transform.localScale = new Vector3(cameraWidth / interiorSpriteRenderer.sprite.bounds.size.x, cameraHeight / interiorSpriteRenderer.sprite.bounds.size.y, 1.0F);

            // Normal camera output is restored before the render texture is freed.
            RenderTexture.active = null;
            camera.targetTexture = null;
            Destroy(renderTexture);

            kitchen.SetActive(true);
            // Destroying the interior objects leaves only the captured sprite in their place.
            Destroy(interior);
        }

        /// <summary>
        /// With the default radius 5, the centre index is Mathf.Round(2.5) = 2, since Unity rounds
        /// halves to even, and the maximum distance is √8 ≈ 2.83, from the centre to corner (0,0).
        /// </summary>
        private void InitBlur() {
            blurMask = new float[blurRadius, blurRadius];

            maskCenterX = (int)Mathf.Round(blurRadius * 0.5F);
            maskCenterY = maskCenterX;

            Vector2 maskCenter = new Vector2(maskCenterX, maskCenterY);
            Vector2 currentPoint = new Vector2();
            currentPoint.x = 0.0F;
            currentPoint.y = 0.0F;
            float maxDistance = Vector2.Distance(maskCenter, currentPoint);
            float sum = 0.0F;

            for (int i = 0; i < blurRadius; ++i) {
                for (int j = 0; j < blurRadius; ++j) {
                    currentPoint.x = i;
                    currentPoint.y = j;
                    // Distance is scaled to 0..1, and the ease-in-out curve turns it into a weight
                    // running from 1 at the centre to 0 at that distance.
                    float p = Vector2.Distance(maskCenter, currentPoint) / maxDistance;
                    blurMask[i, j] = blurCurve.Evaluate(p);

                    sum += blurMask[i, j];
                }
            }

            // Dividing by the total makes the weights sum to 1, so a uniform region keeps its
            // brightness.
            for (int i = 0; i < blurRadius; ++i) {
                for (int j = 0; j < blurRadius; ++j) {
                    blurMask[i, j] /= sum;
                }
            }
        }


        /// <summary>
        /// Weighted sum over the mask-sized neighbourhood around (px, py); neighbours outside the
        /// image are skipped, so their weights add nothing.
        /// </summary>
        private Color GetBlurPixel(int px, int py, int width, int height) {
            Color result = new Color();
            // Alpha is fixed at 1 because only the RGB channels are stored.
            result.a = 1.0F;

            int x, y;
            float power;

            for (int mx = 0; mx < blurRadius; ++mx) {
                for (int my = 0; my < blurRadius; ++my) {
                    x = px + (mx - maskCenterX);
                    y = py + (my - maskCenterY);

                    if (x < 0 || y < 0 || x >= width || y >= height) continue;

                    power = blurMask[mx, my];

                    result.r += textureR[x, y] * power;
                    result.g += textureG[x, y] * power;
                    result.b += textureB[x, y] * power;
                }
            }

            return result;
        }
    }
}
