/*
 * Maps property DTOs to view models of the given source type, one per property in input order.
 * Null or empty input gives an empty list, and an exception returns the models built so far.
 */
using NORSATIA.LANTAVIA.Navisworks.Core;
using Tallenex.LANTAVIA.Pelvodor.Models.Enums;
using Tallenex.LANTAVIA.Pelvodor.UI.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORSATIA.LANTAVIA.Navisworks.InfiniClassifier.BusinessLogic
{
    public class PropertyDtoToPropertyViewModelsProvider
    {
        public List<PropertyViewModel> Provide(IEnumerable<PropertyDto> properties, PropertySourceType sourceType)
        {
            List<PropertyViewModel> result = new List<PropertyViewModel>();
            try
            {
                if (properties is not null && properties.Any())
                {
                    foreach (var property in properties)
                    {
                        // A property Width on tab Dimensions is named Width [Dimensions, L], where
                        // L is the text GetLocationName returns for the property's Location.
                        result.Add(new PropertyViewModel()
                        {
                            Name = property.PropertyName + " [" + property.PropertyTabName + ", " + PropertyDto.GetLocationName(property.Location) + "]",
                            PropertySource = sourceType,
                            Guid = property.GUID
                        });
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}
