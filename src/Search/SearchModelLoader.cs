/*
 * Fills plain objects from search documents. Each public instance property carrying
 * SearchFieldAttribute is read from the document by the attribute's field name and converted to
 * the property's type. SelectModels creates a new T for every document in a result set and loads
 * it the same way. The list is built immediately, so the result set is enumerated once inside the
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zalrivel.Sitefinity.Utils.Headless.Search.Interfaces;
using Telerik.Sitefinity.Services.Search.Data;

namespace Zalrivel.Sitefinity.Utils.Headless.Search
{
    public class SearchModelLoader : ISearchModelLoader
    {
        public void LoadModel<T>(T model, IDocument document) where T : class
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            document = document ?? throw new ArgumentNullException(nameof(document));

            //foreach property in T where property has attribute SearchField
            var properties = model.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var property in properties)
            {
                var attribute =
                    (SearchFieldAttribute)Attribute.GetCustomAttribute(property, typeof(SearchFieldAttribute));
                if (attribute == null)
                {
                    continue;
                }

                LoadProperty(model, document, property, attribute);
            }
        }

        public IList<T> SelectModels<T>(IResultSet results) where T : class, new()
        {
            results = results ?? throw new ArgumentNullException(nameof(results));

            return results.Select(document =>
            {
                var model = new T();
                LoadModel(model, document);
                return model;
            }).ToList();
        }

        private void LoadProperty<T>(T model, IDocument document, PropertyInfo property, SearchFieldAttribute attribute)
            where T : class
        {
            var propertyType = property.PropertyType;
            var searchFieldName = attribute.FieldName;
            var value = document.GetValue(searchFieldName);
            
            // Reference types and Nullable<> types both count as nullable here.
            var propertyTypeIsNullable = !propertyType.IsValueType || Nullable.GetUnderlyingType(propertyType) != null;
            var nonNullablePropertyType = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            var valueType = value?.GetType();
            var valueTypeIsNullable = valueType != null && (!valueType.IsValueType || Nullable.GetUnderlyingType(valueType) != null);
            
            // A null value for a non-nullable value-type property matches none of the branches
            // below, so the property keeps its current value.
            if (value == null && propertyTypeIsNullable)
            {
                property.SetValue(model, null);
                return;
            }
            // Enums are parsed case-insensitively from the value's string, so "active" sets member
            // Active. A parse failure is swallowed and the property is left unchanged.
            if (value != null && propertyType.IsEnum)
            {
                var valueString = value.ToString();
                try
                {
                    property.SetValue(model, Enum.Parse(propertyType, valueString, true));
                }
                catch
                {
                    //Ignore
                }
            }
            else if (value != null && !propertyTypeIsNullable && valueTypeIsNullable)
            {
                var nonNullableValue = Convert.ChangeType(value, nonNullablePropertyType);
                property.SetValue(model, nonNullableValue);
            }
            else if (value != null && propertyTypeIsNullable && !valueTypeIsNullable)
            {
                // A value-type value goes into a nullable property. An int value is assigned to an
                // int? property as is, while a long 5 is converted to int 5 first.
                property.SetValue(model, nonNullablePropertyType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, nonNullablePropertyType));
            }
            else if (value != null && value.GetType() != propertyType)
            {
                var valueOfCorrectType = Convert.ChangeType(value, nonNullablePropertyType);
                property.SetValue(model, valueOfCorrectType);
            }
            else if (value != null && value.GetType() == propertyType)
            {
                property.SetValue(model, value);
            }
        }
    }
}
