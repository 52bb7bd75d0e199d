/*
 * Shows the opening meta-map dialog pair once. Start removes the component if step 0 is already
 * complete; otherwise it finds the map controller and a parented build window and creates a query
 * over clickable buildings without appear data. Update waits until the controller's bottom screen
 * is shown, then queues two arrowless dialogs and completes step 0.
 */
using System.Linq;
using FarmFrenzy.MetaMap;
using FarmFrenzy.MetaMap.MetaMap.MetaBuildings;
using Unity.Entities;

namespace FarmFrenzy.Tutorial
{
    public class TutorialMeta1 : TutorialStep
    {
        private MetaMapController _metaMapController;


        private EntityManager _entityManager;
        private EntityQuery _buildingsQuery;

        private MetaMap.MetaMap.MetaBuildingBuildWindow _buildWindow;


        protected override TutorialSteps CurrentStep => TutorialSteps.Meta1;


        private void Start()
        {
            if (IsStepComplete(0))
            {
                Destroy(this);
                return;
            }

            _metaMapController = FindObjectOfType<MetaMapController>();
            // FindObjectsOfTypeAll also returns inactive objects and loaded assets. The parent
            // filter keeps a window nested under some transform, and First throws if none
            // qualifies.
            _buildWindow = UnityEngine.Resources.FindObjectsOfTypeAll<MetaMap.MetaMap.MetaBuildingBuildWindow>().First(w => w.transform.parent != null);

            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;

            _buildingsQuery = _entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<UnityEngine.Transform>(), 
                ComponentType.ReadOnly<BuildingClickData>(), 
                ComponentType.Exclude<MetaBuildingAppearData>());
        }

        private void Update()
        {
            // Checked every frame before the step flag, so nothing appears until the bottom screen
            // is shown.
            if (_metaMapController.MetaScreenBottom.Shown == false)
                return;

            if (IsStepComplete(0) == false)
            {
                // Both dialogs go to TutorialWindow in the same frame with equal 0.5 delays. Step
                // 0 is completed right after, not when they close.
                TutorialWindow.Instance.Show(new TutorialDescription()
                {
                    Text = "dialog_meta1_1",
                    ArrowType = ArrowType.None,
                    Offset = UnityEngine.Vector3.zero,
                    TutorialButtonImage = null,
                    TutorialEntity = Entity.Null,
                    TutorialEntityPosition = UnityEngine.Vector3.zero,
                    Delay = 0.5f,
                });

                TutorialWindow.Instance.Show(new TutorialDescription()
                {
                    Text = "dialog_meta1_2",
                    ArrowType = ArrowType.None,
                    Offset = UnityEngine.Vector3.zero,
                    TutorialButtonImage = null,
                    TutorialEntity = Entity.Null,
                    TutorialEntityPosition = UnityEngine.Vector3.zero,
                    Delay = 0.5f,
                });

                CompleteStep(0);
            }
        }
    }
}
