/*
 * Binds a menu button to a model: Init hooks the click to the model's function and copies its name
 * and sprite into the label and icon, and each Init call adds another click listener.
 */
namespace FlowV1
{
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(Button))]
    [System.Serializable]
    public class BurgerMenuButton : MonoBehaviour
    {
        public Button thisButton;
        public Text label;
        public Image icon;

        public void Init(BurgerMenuButtonModel _model)
        {
            thisButton.onClick.AddListener(() =>
            {
                _model.function.Invoke();
            });

            label.text = _model.name;
            icon.sprite = _model.icon;
        }
    }
}
