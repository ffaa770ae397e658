/*
 * Drives one customer from spawn to exit. The customer walks from a start point to its counter
 * place, waits there while a timer runs down, takes served dishes, then pays and walks away. The
 * manager instantiates it and calls the setters (places, money container, waiting time) before
 * Start runs, because Start reads those values and calls GoTo toward the wait position.
 * FixedUpdate moves the customer each tick. When it arrives it shows the order list and starts the
 * countdown. Running out of time or finishing every order leads to GoAway, which settles money in
 * the shared MoneyContainer and sends the customer to the end point, where it destroys itself.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class BMCustomer : MonoBehaviour
    {
        /// <summary>
        /// Base sorting orders. SetLayer adds offsets 0 to 4 to these for the five renderers, so a
        /// band six wide (moveLayer + placeID * 6) keeps walking customers at different places from
        /// interleaving.
        /// </summary>
        public static int ordersLayer = 230;
        public static int waitLayer = -30;
        public static int moveLayer = -60;

        /// <summary>
        /// Holds the dishes this customer wants. It is filled by the manager before Start, which
        /// reads its count once.
        /// </summary>
        public CustomerPlate customerContainer;

        /// <summary>
        /// Remaining seconds. It starts at startTime + timerDelay and only counts down while the
        /// customer stands still.
        /// </summary>
        public float waitingTime;
        public float moveSpeed;

        /// <summary>
        /// Added to every destination's y, so the arrival checks compare against waitPosition.y +
        /// bodyHeight and endPosition.y + bodyHeight.
        /// </summary>
        public float bodyHeight;

        public SpriteRenderer bodySprite;
        public SpriteRenderer headSprite;
        public SpriteRenderer faceSprite;

        public GameObject eyes;
        public GameObject eyesClsed;
        public Sprite[] faces;
        /// <summary>
        /// Index 0 must be the idle eye state. The other entries are picked at random when that
        /// idle delay runs out.
        /// </summary>
        public string[] animationsName;

        /// <summary>
        /// 1 selects the female voices and 2 the male voices; any other value plays no voice.
        /// </summary>
        public int customerType;

        private Animator eyesAnimator;

        private Vector2 startPosition;
        private Vector2 waitPosition;
        private Vector2 endPosition;

        /// <summary>
        /// Per-axis share of the trip, normalised. For example, a distance of (3, 4) gives (0.6,
        /// 0.8), so both axes advance in proportion.
        /// </summary>
        private Vector2 moveVector;
        private Vector2 tempDest;
        /// <summary>
        /// Logical position without the walking bob. Lerping works on this so the bob never
        /// accumulates.
        /// </summary>
        private Vector3 tempPosition;

        public bool isMoving;
        private bool isWaiting;

        private int placeID;

        private MoneyContainer moneyContainer;
        private float money;
        private int orders;
        private int doneOrders;

        private GameObject orderBackground;

        private BMOrderList orderList;
        private int currFace;
        private int faceTypes;
        private float blinkDelay;
        private float delayAnim;

        /// <summary>
        /// Base waiting time without the grace delay, used as the denominator of every progress
        /// ratio. Because waitingTime includes the delay, the ratio can exceed 1 early on.
        /// </summary>
        public float startTime;

        private BMCustomerManager manager;

        private AudioSource clientWalk;
        /// <summary>
        /// Random positive value used as a one-shot flag. It is set to 0 once the half-time angry
        /// voice has played.
        /// </summary>
        private float waitingAngrySound;

        /// <summary>
        /// Grace seconds added on top of startTime. GoAway uses it to judge perfect and fast
        /// service.
        /// </summary>
        private float timerDelay;

        public static Color color_green = new Color(0.066f, 0.82f, 0.572f, 1.0f);
        public static Color color_red = new Color(0.823f, 0.082f, 0.066f, 1.0f);

        public void Init()
        {
            // Called by the manager on the loaded prefabs, so copies already carry this reference
            // when CreateCustomer fills orders before Start.
            customerContainer = gameObject.GetComponent<CustomerPlate>();
        }

        void Start()
        {
            // Read once here. Orders added later would not raise the count CompleteOrder compares
            // against.
            orders = customerContainer.GetOrders().Count;

            clientWalk = gameObject.AddComponent<AudioSource>();
            if (UnityEngine.Random.value > 0.5f)
            {
                SoundsManager.CopyAudioSource(SoundsManager.GetSoundSource(SoundsName.client_walk_1), clientWalk);
            }
            else
            {
                SoundsManager.CopyAudioSource(SoundsManager.GetSoundSource(SoundsName.client_walk_2), clientWalk);
            }

            tempPosition = new Vector3();
            tempPosition.x = startPosition.x;
            // Spawn height includes bodyHeight, matching the offset GoTo applies to destinations.
            tempPosition.y = startPosition.y + bodyHeight;
            tempPosition.z = 0.0f;
            transform.position = tempPosition;

            currFace = 0;
            faceTypes = faces.Length;
            isWaiting = false;

            money = 0;

            delayAnim = 5.0f;

            // GoTo measures the distance from transform.position, so the position must be set
            // first.
            GoTo(waitPosition);
            // The collider stays off until the customer reaches its wait position.
            gameObject.GetComponent<BoxCollider2D>().enabled = false;

            eyesAnimator = eyes.GetComponent<Animator>();

            // Positive from the start, so the angry voice is armed for the half-time check.
            waitingAngrySound = UnityEngine.Random.Range(0.1f, 0.6f);
        }

        void FixedUpdate()
        {
            // Pausing freezes movement, the countdown, faces and eye animations, and silences
            // footsteps.
            if (BMGameplayManager.pause)
            {
                if(clientWalk.isPlaying)
                {
                    clientWalk.Stop();
                }
                return;
            }

            if (isMoving)
            {
                tempPosition.x = BMApplicationData.Lerp(tempPosition.x, tempDest.x, moveVector.x * Time.fixedDeltaTime * moveSpeed);
                // Each axis steps with its own share of moveVector. The arrival test below uses
                // ==, so the move ends only once both coordinates equal tempDest exactly.
                tempPosition.y = BMApplicationData.Lerp(tempPosition.y, tempDest.y, moveVector.y * Time.fixedDeltaTime * moveSpeed);
                // The bob is the sine of the remaining x distance with amplitude 0.07. It is zero
                // at arrival, so the final position is exact.
                transform.position = tempPosition + new Vector3(0, Mathf.Sin((tempPosition.x - tempDest.x) * Time.fixedDeltaTime * 140.0f) * 0.07f);

                if(clientWalk != null && !clientWalk.isPlaying)
                {
                    clientWalk.Play();
                }

                if (tempPosition.x == tempDest.x && tempPosition.y == tempDest.y)
                {
                    // Arrival at the wait point creates the order bubble. Arrival at the end point
                    // destroys the customer.
                    if (Mathf.Approximately(tempPosition.x, waitPosition.x) && Mathf.Approximately(tempPosition.y, waitPosition.y + bodyHeight))
                    {
                        if(clientWalk != null)
                        {
                            clientWalk.Stop();
                        }

                        isWaiting = true;
                        SetLayer(waitLayer);
                        gameObject.GetComponent<BoxCollider2D>().enabled = true;

                        orderBackground = BMCustomerManager.GetOrderBackground();
                        // The y offset subtracts bodyHeight, which the position already contains,
                        // so the bubble sits at waitPosition + (-1.7, 1.9).
                        orderBackground.transform.localPosition = gameObject.transform.position + new Vector3(-1.7f, 1.2f - bodyHeight + 0.7f, 0.0f);

                        orderList = orderBackground.GetComponent<BMOrderList>();
                        orderList.SetLayer(ordersLayer);

                        orderList.Create(customerContainer.GetOrders());

                    }
                    else if (Mathf.Approximately(tempPosition.x, endPosition.x) && Mathf.Approximately(tempPosition.y, endPosition.y + bodyHeight))
                    {
                        if (clientWalk != null)
                        {
                            clientWalk.Stop();
                        }

                        Destroy(gameObject);
                    }
                    // Movement stops for any destination, including ones that match neither point.
                    isMoving = false;
                }
            }

            if (!isMoving && waitingTime > 0)
            {
                // While a tutorial is active the timer freezes, but the bar and faces still
                // update.
                if(!Tutorial.IsActive())
                {
                    waitingTime -= Time.fixedDeltaTime;
                }

                if (orderList != null)
                {
                    // Clamped because of the grace delay. With startTime 20 and waitingTime 25 the
                    // ratio is 1.25, so the bar stays full. At 10 the ratio is 0.5 and the colour
                    // is halfway to red.
                    float prg = Mathf.Clamp01(waitingTime / startTime);

                    orderList.orderBakground.material.SetFloat("_cutoff", prg);
                    orderList.orderBakground.color = Color.Lerp(color_green, color_red, 1.0f - prg);
                }

                // The voice plays at most once on falling below half time, and once more on the
                // tick the timer reaches zero.
                if(waitingTime <= 0.0f || (waitingAngrySound > 0.0f && (waitingTime / startTime) < 0.5f))
                {
                    waitingAngrySound = 0.0f;
                    if(customerType == 1)
                    {
                        manager.PlayFemaleAngry();
                    }
                    else if(customerType == 2)
                    {
                        manager.PlayMaleAngry();
                    }
                }

                if(waitingTime / startTime <= 0.15f && Tutorial.availableCustomerTime && !Tutorial.IsActive())
                {
                    Tutorial.StartTutorial(Tutorial.Type.CustomerTime);
                }

                // Expiry and the end of the level both count as a lost customer. GoAway then
                // starts movement, which stops this block from running again.
                if (waitingTime <= 0)
                {
                    StatisticsManager.GetStatistics(StatisticsType.LostCustomers).AddValue(1.0f);
                    BMGameplayManager.lostCustomers++;

                    GoAway();
                }
                else if (BMGameplayManager.GetTimeProgress() >= 1.0f)
                {
                    StatisticsManager.GetStatistics(StatisticsType.LostCustomers).AddValue(1.0f);
                    BMGameplayManager.lostCustomers++;

                    GoAway();
                }
            }

            // Maps the remaining ratio to a face index, with the last index being the angriest.
            // With four faces, a ratio of 0.6 gives 4 - round(2.4) = 2. A ratio of 0.1 gives 4,
            // and a grace ratio of 1.25 gives -1; both fail the range check and keep the current
            // face.
            int cFace = faceTypes - (int)(Mathf.Round(waitingTime / startTime * faceTypes));

            if (currFace != cFace && cFace < faceTypes && cFace >= 0)
            {
                currFace = cFace;
                faceSprite.sprite = faces[currFace];
                if (currFace == faces.Length - 1)
                    BMGameplayManager.isAngry = true;
            }

            // The delay counts only while the idle state plays. Random.Range with ints excludes
            // the upper bound, so index 0 is never chosen again.
            if (eyesAnimator.GetCurrentAnimatorStateInfo(0).IsName(animationsName[0]))
            {
                delayAnim -= Time.fixedDeltaTime;
                if (delayAnim <= 0)
                {
                    delayAnim = UnityEngine.Random.Range(3.0f, 10.0f);

                    int i = UnityEngine.Random.Range(1, animationsName.Length);
                    eyesAnimator.Play(animationsName[i]);
                }
            }

            // blinkDelay starts at 0, so the first blink happens on the first unpaused tick.
            blinkDelay -= Time.fixedDeltaTime;
            if (blinkDelay <= 0.0f)
            {
                blinkDelay = UnityEngine.Random.Range(3.0f, 8.0f);
                eyesClsed.GetComponent<Animator>().Play(0);
            }
        }

        public void CompleteOrder(BMFoodContainer food)
        {
            // Money never drops below zero, even if a dish price is negative.
            money = Mathf.Max(0.0f, money + food.GetPrice());
            doneOrders++;
            orderList.Destroy(food);

            StatisticsManager.GetStatistics(StatisticsType.CompletedDishes).AddValue(1.0f);

            if (doneOrders >= orders)
            {
                // The ratio can exceed 1 during grace. A happy voice needs more than 0.25. Above
                // 0.85 counts as perfect, and because 0.85 is also above 0.75 that service counts
                // as fast too.
                float waitProc = waitingTime / startTime;
                if(waitProc > 0.25f)
                {
                    if(customerType == 1)
                    {
                        manager.PlayFemaleHappy();
                    }
                    else if(customerType == 2)
                    {
                        manager.PlayMaleHappy();
                    }
                }

                StatisticsManager.GetStatistics(StatisticsType.ServedCustomers).AddValue(1.0f);
                if (waitProc > 0.85f)
                {
                    StatisticsManager.GetStatistics(StatisticsType.PerfectService).AddValue(1.0f);
                }
                if (waitProc > 0.75f)
                {
                    StatisticsManager.GetStatistics(StatisticsType.FastService).AddValue(1.0f);
                }

                GoAway();
            }
            else
            {
                SoundsManager.PlaySound(SoundsName.client_serve_dish);
            }

            // This also runs after the last dish, when GoAway has already started the exit and the
            // timer no longer counts.
            AddTime(BMUserCareer.GetFulfillOrderTime());
        }

        public void AddTime(float time)
        {
            // The cap is startTime, not startTime + timerDelay, so the initial grace period cannot
            // be earned back; a customer still in it keeps what is left of it.
            waitingTime += time;
            // With startTime 20, waitingTime 18 and time 5: 23 exceeds 20, so the result is
            // max(20, 18) = 20. From 24 in grace: 29 becomes max(20, 24) = 24.
            if (waitingTime > startTime)
            {
                waitingTime = Mathf.Max(startTime, waitingTime - time);
            }
        }

        public void GoTo(Vector2 dest)
        {
            tempDest = dest;
            tempDest.y = dest.y + bodyHeight;

            // Uses the current displayed position, which may include the bob offset.
            moveVector.x = Mathf.Abs(tempDest.x - transform.position.x);
            moveVector.y = Mathf.Abs(tempDest.y - transform.position.y);

            moveVector.Normalize();

            isMoving = true;
            isWaiting = false;

            // Every move lowers the customer into its place's walking band.
            SetLayer(moveLayer + placeID * 6);
        }

        public void GoAway()
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = false;

            // orderList is used unchecked, so GoAway expects the customer to have reached its wait
            // position.
            orderList.DestroyAll();
            Destroy(orderBackground);
            orderBackground = null;

            if (moneyContainer != null)
            {
                moneyContainer.Clear();

                if (money > 0.0f)
                {
                    float tip = 0.0f;
                    float prg = waitingTime / startTime;

                    float tipThreshold = 0.25f;
                    if (prg > tipThreshold)
                    {
                        // Dirt lowers the tip rate. Dirt is reduced by 0.05, clamped to 0..1 and
                        // halved, so the factor ranges from 1 down to 0.5. For example, Dirt 0.45
                        // gives 1 - 0.2 = 0.8.
                        float tipValue = (BMUserCareer.levelInfo[BMUserCareer.GetCurrentLevelID()].tipValue * (1.0f - Mathf.Clamp01(BMUserCareer.Dirt - 0.05f) / 2.0f));
                        // The tip grows linearly from a ratio of 0.25. With a ratio of 0.55, money
                        // 40, tip amount 0 and tipValue 0.5: 0.3 / 0.75 = 0.4, times 20, gives 8.
                        // Grace ratios above 1 push the factor past 1.
                        tip = (int)Mathf.Ceil((prg - tipThreshold) * (1.0f / (1.0f - tipThreshold)) * ((money + BMUserCareer.GetTipAmount()) * tipValue));
                    }

                    BMGameplayManager.AddTipMoney(tip);

                    float perfServiceTime = this.timerDelay;
                    float fastServiceTime = startTime / 2.0f;

                    float perfServiceBonus = BMUserCareer.customerPerfectServiceBonus;
                    float fastServiceBonus = BMUserCareer.customerFastServiceBonus;
                    float bonus = 0.0f;
                    // startTime - (waitingTime - timerDelay) is the time counted down so far,
                    // reduced by any AddTime. With startTime 20 and timerDelay 5: waitingTime 22
                    // means 3 s elapsed, which is perfect. Waiting time 17 means 8 s, which is
                    // within 10 and so fast.
                    if (perfServiceTime >= (startTime - (waitingTime - this.timerDelay)))
                    {
                        bonus = perfServiceBonus;
                    }
                    else if (fastServiceTime >= (startTime - (waitingTime - this.timerDelay)))
                    {
                        bonus = fastServiceBonus;
                    }

                    // The bonus multiplies money and tip together. The visual prefab depends only
                    // on the integer tip.
                    moneyContainer.SetMoney((money + tip) * (1.0f + bonus));
                    moneyContainer.SetContainer(BMCustomerManager.GetObjectForMoney((int)money, (int)tip));

                    money = 0.0f;
                }
                else
                {
                    // With nothing earned, the place is marked free at once.
                    BMCustomerManager.emptyPlace[moneyContainer.GetId()] = true;
                }

                // Only counted when a money container was assigned.
                BMGameplayManager.AddCompleteCustomer();
            }

            GoTo(endPosition);
        }

        /// <summary>
        /// The five renderers take consecutive orders from the base: body, head, eyes, closed eyes,
        /// face.
        /// </summary>
        private void SetLayer(int layer)
        {
            bodySprite.sortingOrder = layer;
            headSprite.sortingOrder = layer + 1;

            eyes.GetComponent<SpriteRenderer>().sortingOrder = layer + 2;
            eyesClsed.GetComponent<SpriteRenderer>().sortingOrder = layer + 3;

            faceSprite.sortingOrder = layer + 4;
        }

        public void SetManager(BMCustomerManager manager)
        {
            this.manager = manager;
        }

        public void SetPlaceID(int id)
        {
            placeID = id;
        }

        public void HighlightOrder(BMFoodContainer food)
        {
            orderList.HighlightOrder(food);
        }

        public void SetWaitingTime(float time)
        {
            // Reads the career delay here, so a later change to it does not affect this customer.
            // For example, a time of 30 with a delay of 5 starts the timer at 35 with startTime
            // 30.
            timerDelay = BMUserCareer.customerTimerDelay;

            waitingTime = time + timerDelay;
            startTime = time;
        }

        public void SetStartPosition(Vector2 pos)
        {
            startPosition = pos;
        }

        public void SetEndPosition(Vector2 pos)
        {
            endPosition = pos;
        }

        public void SetWaitPosition(Vector2 pos)
        {
            waitPosition = pos;
        }

        public void SetMoneyPlace(MoneyContainer moneyContainer)
        {
            this.moneyContainer = moneyContainer;
        }

        public bool IsWaiting()
        {
            return isWaiting;
        }

        /// <summary>
        /// Unlike GoAway, this tolerates a customer that never reached its place. The manager's
        /// Reset uses it.
        /// </summary>
        public void Destroy()
        {
            if (orderList != null)
            {
                orderList.DestroyAll();
            }

            if (orderBackground != null)
            {
                Destroy(orderBackground);
            }
            orderBackground = null;

            if (clientWalk != null)
            {
                clientWalk.Stop();
            }
                
            Destroy(gameObject);
        }
    }

}
