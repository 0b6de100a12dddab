/*
 * Runs the egg slot-machine scene: on load it decides whether a play is available, starts a
 * cooldown timer and a blinking hint, and wires in-app purchase callbacks for buying more plays.
 * The flow is driven from outside: ScreenTap calls stopLottery on the first tap, and the
 * pterodactyl controller's AnimatorEndAttack calls endLottery, which draws a weighted random
 * award, fades it in and schedules the exit. Every exit path goes through save, which credits the
 * award to heroGameState and persists it. GameManagerScript.Instance is shared state read and
 * written throughout, so Awake creates it first when it is missing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Torvotor.Payment;
using DinoRunner;
using System;

public class SlotMachineController : GUIController
{
    /// <summary>
    /// The pterodactyl plays this through playSound, and only while it is still flying.
    /// </summary>
    public AudioClip wingSound;
    
    public GameObject awardPrefab;																// Шаблон сообщения о выигрыше.
    /// <summary>
    /// createAwardLabel indexes it by award kind: 0 meat, 1 VS_Power, 2 Indestructibility, 3
    /// Extra_Life, 4 Lots, so it needs five entries once a Lots award can be drawn.
    /// </summary>
    public Sprite[] awardSprite;																// Рисунки призов.

    ScreenFaderController screenFader;															// Контроллер сцены.

    GameObject BuyLabel;                                                                        // Игровое поле информации о покупке.
    GameObject SlotTimer;																		// Игровое поле со временем.
    GameObject PointsField;                                                                     // Игровое поле с кол-вом мяса.
    GameObject Eggs;                                                                            // Яйца.
    GameObject reminder;																		// Надпись "нажми на экран".
    GameObject pterodactyl;																		// Птерозавр.
    GameObject buyButton;                                                                       // Кнопка покупки игр.
    GameObject errorLabel;                                                                      // Сообщение об ошибке покупки игр.
    GameObject award;																			// Сообщение о выигрыше.

    Award wonAward;                                                                             // Выигрыш.
    List<Award> awards = new List<Award> ();                                                    // Список призов.

    IAP purchaseData;                                                                           // Инициализатор покупок.
    PointsManager pointsManager;                                                                // Отвечает за количество мяса.

    /// <summary>
    /// Product ID passed to IAP.Instance.Buy; Succes compares the purchased ID against the same
    /// literal.
    /// </summary>
    readonly string payID = "dino.shop.surprisepack";
    /// <summary>
    /// Cleared in Start when no play is available and read back through isLotteryActive.
    /// </summary>
    bool isLottery = true;																		// Активен ли слот-автомат.
    /// <summary>
    /// Set by stopLottery so that a reminder whose delay ends after the first tap never starts
    /// blinking.
    /// </summary>
    bool stopped;                                                                               // Остановилась ли игра.
    /// <summary>
    /// Starting alpha of the award label fade; each pass of slowlyShowAwardLabel adds 0.005.
    /// </summary>
    float alpha = 0.01f;																		// Переменная контроллера alpha слоя.

    /// <summary>
    /// Once true, slowlyShowAwardLabel stops scheduling itself.
    /// </summary>
    bool show;																					// Показать ли сообщение о выигрыше.
    bool isTest;																				// Тестирование игры.

    /// <summary>
    /// Creates the shared game manager when the scene opens without one, then marks a play as
    /// available whenever the hero has lots left; Start reads that flag to choose between the
    /// lottery and the purchase screen.
    /// </summary>
    void Awake()
    {
        if (!GameManagerScript.Instance)
        {
            Instantiate(GameManagerPrefab);
        }
        GUIController.Instance = this;

        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        // Found here rather than in Start because Start calls initMicropayments, which may call
        // enableBuyButton straight away.
        buyButton = transform.Find("BuyLots/BuyButton").gameObject;

        GameManagerScript.Instance.InitMissionsManager();
        if (GameManagerScript.Instance.heroGameState.lotsCount > 0)
        {
            GameManagerScript.Instance.isLotteryActive = true;
        }
    }

    // Use this for initialization
    void Start()
    {
        initMicropayments();

        GameManagerScript.Instance.PlayInTimeMusic(SoundNames.menuMusic_1, 60.1f);
        GetComponent<AudioSource>().volume = GameManagerScript.Instance.settings.EffectsVolume;

        screenFader = (ScreenFaderController)FindObjectOfType(typeof(ScreenFaderController));

        SlotTimer = transform.Find("PointsFieldsManager").gameObject;
        reminder = transform.Find("reminder").gameObject;
        Eggs = transform.Find("eggs").gameObject;
        BuyLabel = transform.Find("BuyLots").gameObject;
        pterodactyl = transform.Find("SlotMachinePterodactyl").gameObject;
        errorLabel = transform.Find("BuyLots/ErrorTable").gameObject;
        award = transform.Find("award").gameObject;

        PointsField = transform.Find("PointsFieldsManager").gameObject;
        pointsManager = PointsField.GetComponent<PointsManager>();

        // With no play available the scene becomes a purchase screen: the lottery is skipped, the
        // buy label and timer field shown, the pterodactyl hidden, the egg animation stopped and
        // the screen darkened.
        if (GameManagerScript.Instance.isLotteryActive)
        {
            OnLoteryActive();
        }
        else
        {
            isLottery = false;
            showBuyLabel();
            screenFader.fadeToColor(0f, 0f, 0f, 0.8f);
        }
    }
    /// <summary>
    /// Enables the tap collider and ScreenTap, hides the points panels and calls decreaseLots on
    /// every branch. A new cooldown timer starts on the very first session, and otherwise only
    /// while lots remain and usedLots is still false; that branch then sets usedLots, so later
    /// sessions skip the timer.
    /// </summary>
    void OnLoteryActive()
    {
        initAwards();

        // After 3 seconds the tap hint starts blinking, unless the player has already tapped.
        StartCoroutine(showReminder(3f));
        GetComponentInParent<BoxCollider2D>().enabled = true;
        GetComponentInParent<ScreenTap>().enabled = true;

        PointsField.GetComponent<PointsManager>().hidePanels();

        if (GameManagerScript.Instance.heroGameState.startedSlotMachine == 0)
        {
            setTimer();
            GameManagerScript.Instance.heroGameState.decreaseLots();
        }
        else if (GameManagerScript.Instance.heroGameState.lotsCount > 0 && !GameManagerScript.Instance.heroGameState.usedLots)
        {
            GameManagerScript.Instance.heroGameState.usedLots = true;
            GameManagerScript.Instance.heroGameState.decreaseLots();
            setTimer();
        }
        else
        {
            GameManagerScript.Instance.heroGameState.decreaseLots();
        }

    }
 
    /// <summary>
    /// Dispatches on the clicked object's name; any other name is ignored.
    /// </summary>
    public override void ButtonClick(string name)
    {
        switch (name)
        {
            case "backButton":
                backToPrevScene();
                break;
            case "BuyButton":
                buy4lots();
                break;
        }
    }

    void buy4lots()
    {
        // The result comes back later through the Succes, Canceled or Failed handlers registered
        // in initMicropayments.
        IAP.Instance.Buy(payID);
    }

    /// <summary>
    /// The handlers are assigned with =, replacing whatever the static IAP delegates held, so this
    /// scene receives the results. When the biller is already ready the button is enabled now
    /// instead of waiting for OnBillerReady.
    /// </summary>
    void initMicropayments()
    {
        IAP.OnBillerReady = enableBuyButton;
        IAP.OnPurchased = Succes;
        IAP.OnCancelled = Canceled;
        IAP.OnFailed = Failed;

        purchaseData = IAP.Instance;
        if (IAP.IsIAPReady)
        {
            enableBuyButton();
        }
    }

    /// <summary>
    /// Builds the prize table; the third constructor arguments add up to 161 in the normal table
    /// and to 76 in the test table, where all 19 entries get 4 and no Lots prize exists. The list
    /// is sorted with AwardsComparer, and getAward then walks it in that order.
    /// </summary>
    void initAwards()
    {
        if (isTest)
        {
            awards.Add(new Award(AwardKind.Meat, 5, 4));

            awards.Add(new Award(AwardKind.Meat, 50, 4));
            awards.Add(new Award(AwardKind.Meat, 100, 4));
            awards.Add(new Award(AwardKind.Meat, 150, 4));
            awards.Add(new Award(AwardKind.Meat, 200, 4));
            awards.Add(new Award(AwardKind.Meat, 300, 4));
            awards.Add(new Award(AwardKind.Meat, 400, 4));
            awards.Add(new Award(AwardKind.Meat, 500, 4));
            awards.Add(new Award(AwardKind.Meat, 600, 4));
            awards.Add(new Award(AwardKind.Meat, 700, 4));
            awards.Add(new Award(AwardKind.Meat, 800, 4));
            awards.Add(new Award(AwardKind.Meat, 900, 4));
            awards.Add(new Award(AwardKind.Meat, 1000, 4));
            awards.Add(new Award(AwardKind.Meat, 2000, 4));
            awards.Add(new Award(AwardKind.VS_Power, 1, 4));
            awards.Add(new Award(AwardKind.Extra_Life, 1, 4));
            awards.Add(new Award(AwardKind.Indestructibility, 1, 4));

            awards.Add(new Award(AwardKind.VS_Power, 2, 4));
            awards.Add(new Award(AwardKind.Indestructibility, 2, 4));
        }
        else
        {
            awards.Add(new Award(AwardKind.Meat, 5, 22));

            awards.Add(new Award(AwardKind.Meat, 50, 18));
            awards.Add(new Award(AwardKind.Meat, 100, 18));
            awards.Add(new Award(AwardKind.Meat, 150, 18));
            awards.Add(new Award(AwardKind.Meat, 200, 18));
            awards.Add(new Award(AwardKind.Meat, 300, 15));

            awards.Add(new Award(AwardKind.Meat, 400, 1));
            awards.Add(new Award(AwardKind.Meat, 500, 1));
            awards.Add(new Award(AwardKind.Meat, 600, 1));
            awards.Add(new Award(AwardKind.Meat, 700, 1));
            awards.Add(new Award(AwardKind.Meat, 800, 1));
            awards.Add(new Award(AwardKind.Meat, 900, 1));
            awards.Add(new Award(AwardKind.Meat, 1000, 1));
            awards.Add(new Award(AwardKind.Meat, 2000, 1));
            awards.Add(new Award(AwardKind.VS_Power, 1, 8));
            awards.Add(new Award(AwardKind.Extra_Life, 1, 8));
            awards.Add(new Award(AwardKind.Indestructibility, 1, 8));
            awards.Add(new Award(AwardKind.Lots, 2, 8));

            awards.Add(new Award(AwardKind.VS_Power, 2, 4));
            awards.Add(new Award(AwardKind.Indestructibility, 2, 4));
            awards.Add(new Award(AwardKind.Lots, 4, 4));
        }
        awards.Sort(new AwardsComparer());
    }

    /// <summary>
    /// Both exit paths call it; the prize is credited on the first call only.
    /// </summary>
    void save()
    {		//сохраняем приз
        if (wonAward == null)
        {
            return;
        }
        else
        {
            switch (wonAward.getKind())
            {
                case AwardKind.Meat:
                    GameManagerScript.Instance.heroGameState.AddSlotMeats(wonAward.getNumber());
                    break;
                case AwardKind.Indestructibility:
                    GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(wonAward.getNumber());
                    break;          // Определяем вид награды и добавляем её в хранилище данных в память устройства.
                case AwardKind.VS_Power:
                    GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(wonAward.getNumber());
                    break;
                case AwardKind.Extra_Life:
                    // Extra_Life always credits one, whatever the award number; every Extra_Life
                    // entry in initAwards has number 1.
                    GameManagerScript.Instance.heroGameState.AddSlotExtraLife(1);
                    break;
                case AwardKind.Lots:
                    GameManagerScript.Instance.heroGameState.AddLots(wonAward.getNumber());
                    break;
            }
            GameManagerScript.Instance.SaveHero();
            // Whichever of backToPrevScene or the delayed backToPreviousScene runs second finds
            // null here.
            wonAward = null;
        }
    }

    /// <summary>
    /// InvokeRepeating in showReminder calls this every 0.5 s, so the hint shows for half a second
    /// and hides for half a second until CancelInvoke in stopLottery ends it.
    /// </summary>
    void blink()
    {
        if (reminder.activeSelf)
        {
            reminder.SetActive(false);
        }
        else
        {
            reminder.SetActive(true);
        }
    }

    void showBuyLabel()
    {
        BuyLabel.SetActive(true);
        SlotTimer.SetActive(true);
        stopPteroAndEggs();
    }

    void stopPteroAndEggs()
    {
        pterodactyl.SetActive(false);
        Eggs.GetComponent<lotteryController>().stopAnimation();
    }

    /// <summary>
    /// Greys the sprite and label and turns off the collider so taps no longer reach the button.
    /// </summary>
    void disableBuyButton()
    {
        buyButton.GetComponent<Collider2D>().enabled = false;
        buyButton.GetComponent<SpriteRenderer>().color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
        transform.Find("BuyLots/BuyButton/Text").gameObject.GetComponent<TypogenicText>().setColor(new Color(.4f, .4f, .4f, 1.0f));
    }

    /// <summary>
    /// Does nothing while buyButton is null; otherwise restores a white sprite and yellow label and
    /// turns the collider back on.
    /// </summary>
    void enableBuyButton()
    {
        if (buyButton != null)
        {
            buyButton.GetComponent<Collider2D>().enabled = true;
            buyButton.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            transform.Find("BuyLots/BuyButton/Text").gameObject.GetComponent<TypogenicText>().setColor(new Color(1f, 1f, 0f, 1f));
        }
    }

    /// <summary>
    /// Chooses the cooldown from how many sessions have started: counts 0, 1, 2 and 3 give 600,
    /// 3600, 7200 and 14400, and the counter then rises by one. From a count of 4 on, 14400 is used
    /// and the method returns before the increment, so the counter stays where it is.
    /// </summary>
    void setTimer()
    {
        int count = GameManagerScript.Instance.heroGameState.startedSlotMachine;
        if(count >= 4)
        {
            PointsField.GetComponent<PointsManager>().StartTimer(14400);
            return;
        }
        else
        {
            switch (count)
            {
                case 0:
                    PointsField.GetComponent<PointsManager>().StartTimer(600);
                    break;
                case 1:
                    PointsField.GetComponent<PointsManager>().StartTimer(3600);
                    break;
                case 2:
                    PointsField.GetComponent<PointsManager>().StartTimer(7200);
                    break;
                case 3:
                    PointsField.GetComponent<PointsManager>().StartTimer(14400);
                    break;
            }
        }
        
        GameManagerScript.Instance.heroGameState.startedSlotMachine++;
    }

    /// <summary>
    /// Adds every award's getProb into totalProb and, from the second award on, hands each award
    /// the previous award's getProbability value. It then draws a float between 0 and totalProb and
    /// returns the first award, in list order, whose getProbability exceeds it. An empty list
    /// throws at awards[0]; if no award exceeds the draw, a one-meat award is returned.
    /// </summary>
    Award getAward()
    {
        int totalProb = awards[0].getProb();
        for (int i = 1; i < awards.Count; i++)
        {
            totalProb += awards[i].getProb();
            awards[i].setProbaility(awards[i - 1].getProbability());
        }
        float choice = UnityEngine.Random.Range(0f, (float)totalProb);
        for (int i = 0; i < awards.Count; i++)
        {
            if (awards[i].getProbability() > choice)
            {
                return awards[i];
            }
        }
        return new Award(AwardKind.Meat, 1, 1);
    }

    IEnumerator showReminder(float wait)
    {
        yield return new WaitForSeconds(wait);
        if (!stopped)
        {
            InvokeRepeating("blink", 0f, 0.5f);
        }
    }

    /// <summary>
    /// Escape, which Unity also reports for the Android back button, leaves at once and saves any
    /// drawn award through backToPrevScene.
    /// </summary>
    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape) == true)
        {
            backToPrevScene();
            return;
        }
    }

    /// <summary>
    /// Fades the award label in by restarting itself: each pass waits, sets the second
    /// SpriteRenderer and both TypogenicText colours to the current alpha, raises alpha by 0.005
    /// and starts a new copy, so going from 0.01 to full opacity takes 198 passes. It stops once
    /// show is set, which happens when the root SpriteRenderer of award is opaque white, and does
    /// nothing when award is null.
    /// </summary>
    IEnumerator slowlyShowAwardLabel(float wait)
    {
        if (award != null)
        {
            yield return new WaitForSeconds(wait);
            if (!show)
            {
                if (award.GetComponent<SpriteRenderer>().color == new Color(1f, 1f, 1f, 1f))
                {
                    show = true;
                }
                else
                {
                    award.GetComponentsInChildren<SpriteRenderer>()[1].color = new Color(1f, 1f, 1f, alpha);
                    award.GetComponentsInChildren<TypogenicText>()[0].setColor(new Color(1f, 1f, 0f, alpha));
                    award.GetComponentsInChildren<TypogenicText>()[1].setColor(new Color(1f, 1f, 0f, alpha));
                    alpha += 0.005f;
                    StartCoroutine(slowlyShowAwardLabel(wait));
                }
            }
        }
    }

    /// <summary>
    /// Delayed exit used by endLottery after 4 s and by the purchase handlers; an empty
    /// previouslyLoadedScene means there is no scene to return to, so the main menu loads instead.
    /// </summary>
    IEnumerator backToPreviousScene(float wait)
    {												//выходим в предыдущую сцену
        yield return new WaitForSeconds(wait);				//  с учетом времени до окончания анимации
        save();												// сохраняемся
        if (GameManagerScript.Instance.previouslyLoadedScene == string.Empty)		//  и загружаем предыдущую сцену
        {
            screenFader.goToNextScene("MainMenuScene");
        }
        else
        {
            screenFader.goToNextScene(GameManagerScript.Instance.previouslyLoadedScene);
        }
    }

    /// <summary>
    /// endLottery starts this with a 1 s delay, so the fanfare follows the screen darkening.
    /// </summary>
    IEnumerator PlayFanfareSound(float wait)
    {							//	воспроизводим звук привлечения игрока
        yield return new WaitForSeconds(wait);
        GameManagerScript.Instance.PlayDinoSound(SoundNames.Fanfar);
    }

    /// <summary>
    /// After 1.5 s ScreenTap arms its exit tap, letting the player leave before the automatic exit
    /// at 4 s.
    /// </summary>
    IEnumerator exitLottery(float wait)
    {											//заканчиваем розыгрыш
        yield return new WaitForSeconds(wait);				// с учетом времени завершения действия динозавра
        GetComponent<ScreenTap>().endLottery();			// благодаря  контроллера тапов
    }

    /// <summary>
    /// Immediate counterpart of backToPreviousScene, called from the back button, from Escape and
    /// from ScreenTap's exit tap.
    /// </summary>
    public void backToPrevScene()
    {												//выходим в предыдущую сцену
        save();												// сохраняемся
        if (GameManagerScript.Instance.previouslyLoadedScene == string.Empty)		//  и загружаем предыдущую сцену
        {
            screenFader.goToNextScene("MainMenuScene");
        }
        else
        {
            screenFader.goToNextScene(GameManagerScript.Instance.previouslyLoadedScene);
        }
    }

    /// <summary>
    /// Draws the prize into wonAward and lays out the label: the sprite follows the award kind, and
    /// the x offset follows the digit count of the number text, so 5 gives -1.93 and 2000 gives
    /// -2.61. Numbers with five or more digits leave the label at the origin. The second
    /// SpriteRenderer and the second TypogenicText found under award receive the prize image and
    /// the amount.
    /// </summary>
    public void createAwardLabel()
    {									//создаем сообщение о выиграше
        wonAward = getAward();										//получаем определенный случайным образом выигрыш
        Sprite s = null;											//задаем подходящую каритинку в соответствии с призом
        switch (wonAward.getKind())
        {
            case AwardKind.Meat:
                s = awardSprite[0];
                break;
            case AwardKind.VS_Power:
                s = awardSprite[1];
                break;
            case AwardKind.Indestructibility:
                s = awardSprite[2];
                break;
            case AwardKind.Extra_Life:
                s = awardSprite[3];
                break;
            case AwardKind.Lots:
                s = awardSprite[4];
                break;
            default:
                break;
        }
        award.GetComponentsInChildren<TypogenicText>()[1].Text = wonAward.getNumber().ToString();
        Vector3 position = new Vector3(0f, 0f, 0f);
        switch (award.GetComponentsInChildren<TypogenicText>()[1].Text.Length)		// регулируем местоположение сообщения о выигрыше
        {
            case 1:
                position = new Vector3(-1.93f, 0f, 50f);
                break;
            case 2:
                position = new Vector3(-2.25f, 0f, 50f);
                break;
            case 3:
                position = new Vector3(-2.33f, 0f, 50f);
                break;
            case 4:
                position = new Vector3(-2.61f, 0f, 50f);
                break;
            default:
                break;
        }
        award.transform.localPosition = position;
        award.GetComponentsInChildren<SpriteRenderer>()[1].sprite = s;				// задаем картинку, соответствующую призу
        if (wonAward.getKind() == AwardKind.Lots)
        {											// если приз - игры, подгоняем размер картинки
            award.GetComponentsInChildren<SpriteRenderer>()[1].transform.localScale = new Vector3(.8f, .8f, 0f);
        }
    }

    /// <summary>
    /// Timeline after the draw: the label fade starts at 0.01 s, the fanfare at 1 s, the exit tap
    /// is armed at 1.5 s and the automatic return follows at 4 s. createAwardLabel runs first so
    /// that wonAward is set before any exit path calls save.
    /// </summary>
    public void endLottery()
    {										//наступает в конце работы слотов
        createAwardLabel();												// создаем приз
        Eggs.GetComponent<lotteryController>().endLottery();					// завершаем розыгрыш яиц
        screenFader.fadeToColor(0f, 0f, 0f, 0.8f);						// затемняем экран
        StartCoroutine(slowlyShowAwardLabel(0.01f));						// плавно показываем сообщение о выигрыше
        StartCoroutine(backToPreviousScene(4f));							// выходим в предыдущую сцену
        StartCoroutine(PlayFanfareSound(1f));							// воспроизводим звук привлечения
        StartCoroutine(exitLottery(1.5f));								// выходим из контроллера тапов
    }

    /// <summary>
    /// ScreenTap calls this on the first tap; setting stopped also keeps a reminder still waiting
    /// in showReminder from starting.
    /// </summary>
    public void stopLottery()
    {											//остановка лотереи
        stopped = true;														//устанавливаем флаг остановки
        Eggs.GetComponentInChildren<lotteryController>().stopLottery();				//останавливаем яйца
        reminder.SetActive(false);											//выключаем напоминание о нажатии
        CancelInvoke();														//прекращаем выполнение методов в цикле
    }

    public void playSound(AudioClip clip)
    {									//воспроизводим заданный аудиоклип
        GetComponent<AudioSource>().PlayOneShot(clip);
    }

    public bool isLotteryActive()
    {											//Возвращает состояние слот-автомата
        return isLottery;
    }

    /// <summary>
    /// Credits 4 lots only for the surprise pack, then leaves at once; any other item ID still
    /// triggers the exit, with no credit.
    /// </summary>
    void Succes(IAPPurchaseEvent e)
    {
        if (e.ItemID.Equals("dino.shop.surprisepack"))
        {
            GameManagerScript.Instance.heroGameState.AddLots(4);
            GameManagerScript.Instance.SaveHero();
        }
        StartCoroutine(backToPreviousScene(0f));
    }

    /// <summary>
    /// Canceled and Failed behave alike: the error table shows for 1.5 s, then the scene returns.
    /// </summary>
    void Canceled()
    {
        errorLabel.SetActive(true);
        StartCoroutine(backToPreviousScene(1.5f));
    }

    void Failed()
    {
        errorLabel.SetActive(true);
        StartCoroutine(backToPreviousScene(1.5f));
    }
}
