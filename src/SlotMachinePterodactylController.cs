using UnityEngine;
using DinoRunner;

/// <summary>
/// Pterodactyl on the bonus screen; its animation events drive the sounds and the end of the draw.
/// </summary>
public class SlotMachinePterodactylController : MonoBehaviour						// классы, расширяющиеся от монобехивайла, реализуют поведение в сцене
{													// монобехивайлы, как правило выполняют только одно действие, поведение сложнее 
													// достигнется несколькиими реализациями этого класса
													// например, здесь - передвижение и управление анимациями
	bool isFlight,																	// флаг присутствует на сцене
		isAttack;																	// флаг атаки

	Animator anim;																	//контроллер анимаций
	SlotMachineController controller;												//контроллер сцены- ссылка на основной класс
	
	void Start()
	{																				//инициализируем
		anim = GetComponent<Animator>();
		controller = GetComponentInParent<SlotMachineController>();
		Init();
	}

	void Init()
	{																				//выставляем начальные значения
		isFlight = true;
		anim.SetBool("Flight", true);
		anim.SetBool("Attack", false);
	}

	/// <summary>
	/// The attack animation must raise AnimatorEndAttack, or the draw never finishes.
	/// </summary>
	public void stopAndAttack()														//останавливаем птеродактиля
	{
		anim.SetBool("Flight", false);
		anim.SetBool("Attack", true);
	}

	//метод событие, вызываемое из контроллера анимации
	public void AnimatorEndAttack()
	{
		// Clearing isFlight silences the wing sound events still fired by the animator.
		isFlight = false;
		controller.endLottery();
	}

	//метод событие, вызываемое из контроллера анимации
	public void AnimatorPlayWindSound()
	{
		if(isFlight)
		{
			controller.playSound(controller.wingSound);
		}
	}

	//метод событие, вызываемое из контроллера анимации
	public void AnimatorPlayAttackSound()
	{
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.Ptero_1);
	}
}
