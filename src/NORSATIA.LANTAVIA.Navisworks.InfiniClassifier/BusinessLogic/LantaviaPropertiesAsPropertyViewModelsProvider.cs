/*
 * Turns the cached class tree into property view models for the UI. Provide makes one view model
 * per top-level class, and CollectChildren recurses through the children, setting each child's
 * Parent and filling each node's Children. Both methods also append every node to one shared flat
 * list. Provide returns that list, so the result holds the whole tree in depth-first order rather
 * than only the roots.
 */
using Tallenex.LANTAVIA.Pelvodor.Models.Enums;
using Tallenex.LANTAVIA.Pelvodor.UI.ViewModels;
using System;
using System.Collections.Generic;

namespace NORSATIA.LANTAVIA.Navisworks.InfiniClassifier.BusinessLogic
{
    public class LantaviaPropertiesAsPropertyViewModelsProvider
    {
        private LantaviaClassDtoProvider _lantaviaClassDtoProvider;

        public LantaviaPropertiesAsPropertyViewModelsProvider(LantaviaClassDtoProvider lantaviaClassDtoProvider)
        {
            _lantaviaClassDtoProvider = lantaviaClassDtoProvider;
        }
        /// <summary>
        /// Example: class A has children B and C, and B has child D; the result is A, B, D, C, with
        /// A.Children holding B and C. Any exception stops the walk and returns the nodes added so
        /// far.
        /// </summary>
        public List<PropertyViewModel> Provide()
        {
            List<PropertyViewModel> result = new List<PropertyViewModel>();
            try
            {
                var classDtos = _lantaviaClassDtoProvider.Provide();
                if (classDtos != null && classDtos.Length > 0)
                {
                    foreach (var classDto in classDtos)
                    {
                        var propertyViewModel = new PropertyViewModel()
                        {
                            Guid = classDto.Id.ToString(),
                            Name = $"[{classDto.FullCode}] {classDto.Title}",
                            PropertySource = PropertySourceType.LantaviaTable
                        };
                        result.Add(propertyViewModel);
                        // The parent is added to the list before the recursion runs, so a parent
                        // always comes before its descendants.
                        if (classDto.Children is not null && classDto.Children.Length != 0)
                        {
                            propertyViewModel.Children = CollectChildren(propertyViewModel, classDto.Children, result);
                        }

                    }
                }
            }
            catch (Exception)
            {

            }
            return result;
        }

        /// <summary>
        /// Returns only the direct children, for the parent's Children, while adding them and all
        /// their descendants to the shared flat list. An exception returns the children built up to
        /// that point.
        /// </summary>
        private List<PropertyViewModel> CollectChildren(PropertyViewModel parent, Tallenex.LANTAVIA.InfiniBim.ClassifierAPI.DTO.ClassDto[] childrenParametersDto, List<PropertyViewModel> flattenedPropertyViewModels)
        {
            List<PropertyViewModel> result = new List<PropertyViewModel>();
            try
            {
                foreach (var childDto in childrenParametersDto)
                {
                    var propertyViewModel = new PropertyViewModel()
                    {
                        Guid = childDto.Id.ToString(),
                        Name = $"[{childDto.FullCode}] {childDto.Title}",
                        PropertySource = PropertySourceType.LantaviaTable,
                        Parent = parent
                    };
                    result.Add(propertyViewModel);
                    flattenedPropertyViewModels.Add(propertyViewModel);
                    if (childDto.Children is not null && childDto.Children.Length != 0)
                    {
                        propertyViewModel.Children = CollectChildren(propertyViewModel, childDto.Children, flattenedPropertyViewModels);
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
