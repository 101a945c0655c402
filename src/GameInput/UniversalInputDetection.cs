/*
 * Merges touch and mouse detection into one IInputDetection. Each Detect call runs both detectors
 * on the same input and adds their Movement results with +.
 */
using System.Collections.Generic;
using System.Linq;

namespace GameInput
{
    public class UniversalInputDetection : ServiceBase, IInputDetection
    {
        List<IInputDetection> detections;

        public override void OnContainerSet()
        {
            // The list is only built here, so Detect and Reset need OnContainerSet to have run
            // first.
            detections = new List<IInputDetection>();
            detections.Add(new TouchInputDetection());
            detections.Add(new MouseInputDetection());
        }

        public InputDetection.Movement Detect(IEnumerable<InputEvent> input)
        {
            var movements = detections.Select(p => p.Detect(input)).ToList();
            // Aggregate has no seed, which works because the list always holds two detectors.
            return movements.Aggregate((a, b) => a + b);
        }

        public void Reset()
        {
            detections.ForEach(p => p.Reset());
        }
    }
}
