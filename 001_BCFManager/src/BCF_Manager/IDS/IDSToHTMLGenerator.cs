/*
 * Turns a specification set into one self-contained HTML page. Generate walks the set's
 * specifications, and Facet turns each applicability and requirement facet into a phrase. Values
 * and Fill put facet values into localized templates, Join links the phrases with the localized
 * operator, and Page wraps the body with the fixed styles. Each template is HTML-encoded through
 * Text before its {OPERATOR} and {VALUE} placeholders are replaced, and each inserted value is
 * encoded on its own, so names and values from the specification appear as text. The generator
 * holds only the localization map, so one instance can render any number of pages.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using PRIVIVEX.Controllers.Mapping;

namespace BCF_Manager
{
    /// <summary>
    /// Writes the palette page of a specification set: per specification its name, description,
    /// applicability and requirements in words, from the localization templates ({VALUE} and
    /// {OPERATOR} are filled in). Each specification's element has the id of its IDSModelIndex and
    /// the class of GetClassNameFor; two empty style elements take the filter and selection rules.
    /// </summary>
    internal class IDSToHTMLGenerator
    {
        /// <summary>
        /// Localized templates looked up by key; Text encodes the looked-up template on every use.
        /// </summary>
        private readonly LocalizationMap m_texts;

        public IDSToHTMLGenerator(LocalizationMap localizations)
        {
            m_texts = localizations;
        }

        /// <summary>
        /// Example: set 1, specification 3 gives "ids-spec-1-3", while the element id from
        /// IDSModelIndex is "ids_1_3". A CSS rule in the filter or selection style element can
        /// address a specification through this class.
        /// </summary>
        public string GetClassNameFor(IDSModelIndex index) => $"ids-spec-{index.SetIdx}-{index.SpecificationIdx}";
        public string GetFilterStylesId() => "ids-filter-styles";
        public string GetSelectionStylesId() => "ids-selection-styles";
        public string GetApplicabilityClassName() => "ids-applicability";
        public string GetRequirementClassName() => "ids-requirements";
        public string GetSelectionBgColor() => "#0078D7";
        public string GetSelectionTextColor() => "#FFFFFF";
        public string GetSelectionApplicabilityColor() => "#D6EBFF";
        public string GetSelectionRequirementColor() => "#FFE6C7";

        /// <summary>A page with one line of text.</summary>
        public string GenerateMessage(string text) => Page("<p>" + WebUtility.HtmlEncode(text) + "</p>");

        /// <summary>The page of the set at that position of the list; an empty page for no set.</summary>
        public string Generate(int setIdx, BC_IDSSpecificationSet specificationSet)
        {
            var body = new StringBuilder();
            // The null check sits in the loop condition, so a null set gives no specification
            // elements and the page holds only the head and the empty style elements.
            for (int i = 0; specificationSet != null && i < specificationSet.m_specifications.Count; i++)
            {
                var specification = specificationSet.m_specifications[i];
                // setIdx is the set's position in the caller's list, not a value of the set, so
                // the same set rendered at another position gets other ids and classes.
                var index = new IDSModelIndex(setIdx, i);
                body.Append($"<div id=\"{index}\" class=\"ids-spec {GetClassNameFor(index)}\">");
                body.Append("<h3>" + WebUtility.HtmlEncode(specification.m_name) + "</h3>");
                if (!string.IsNullOrEmpty(specification.m_description))
                    body.Append("<p><b>" + Text(Globals.TEMPLATE_IDS_LABEL_DESCRIPTION) + "</b><br/>" + WebUtility.HtmlEncode(specification.m_description) + "</p>");
                // The phrases are built before anything is appended because a null phrase both
                // drops out of Join and, further down, triggers the unsupported notice.
                var applicability = specification.m_applicability.Select(f => Facet(f, "TEMPLATE_IDS_APPLICABILITY_")).ToList();
                var requirements = specification.m_requirements.Select(f => Facet(f, "TEMPLATE_IDS_REQUIREMENTS_")).ToList();
                // With no applicability facets, or only unsupported ones, the paragraph ends with
                // the "all elements" text and a trailing space.
                body.Append($"<p class=\"{GetApplicabilityClassName()}\"><b>" + Text(Globals.TEMPLATE_IDS_LABEL_APPLICABILITY) + "</b><br/>"
                            + Text(Globals.TEMPLATE_IDS_APPLICABILITY_ALL_ELEMENTS) + " " + Join(applicability, Globals.TEMPLATE_IDS_APPLICABILITY_OPERATOR) + "</p>");
                body.Append($"<p class=\"{GetRequirementClassName()}\"><b>" + Text(Globals.TEMPLATE_IDS_LABEL_REQUIREMENTS) + "</b><br/>"
                            + Text(Globals.TEMPLATE_IDS_REQUIREMENTS_START) + " " + Join(requirements, Globals.TEMPLATE_IDS_REQUIREMENTS_OPERATOR) + "</p>");
                // Facet returns null only for a facet of no known type whose qualifier matches no
                // part-of relation. One notice per specification is written, however many such
                // facets it has.
                if (applicability.Contains(null) || requirements.Contains(null))
                    body.Append("<p>" + Text(Globals.TEMPLATE_IDS_UNSUPPORTED_FACET) + "</p>");
                body.Append("</div>");
            }
            return Page(body.ToString());
        }

        /// <summary>
        /// The two style elements are left empty but carry fixed ids, so their content can be set
        /// by id. The doubled braces in the interpolated string produce literal CSS braces.
        /// </summary>
        private string Page(string body) =>
            "<!DOCTYPE html><html><head><meta charset=\"utf-8\"/><meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge\"/>"
            + "<style>body { font-family: 'Segoe UI', sans-serif; font-size: 12px; } .ids-spec { padding: 4px; border-bottom: 1px solid #DDDDDD; } "
            + $".{GetApplicabilityClassName()} {{ color: #1F5FA8; }} .{GetRequirementClassName()} {{ color: #A05A00; }}</style>"
            + $"<style id=\"{GetFilterStylesId()}\"></style><style id=\"{GetSelectionStylesId()}\"></style></head><body>"
            + body + "</body></html>";

        /// <summary>
        /// Null phrases are skipped. Example: ["A", null, "B"] with operator text X gives "A X B".
        /// A single phrase comes back alone with no operator, and no phrases give an empty string.
        /// </summary>
        private string Join(IEnumerable<string> phrases, string operatorKey) =>
            string.Join(" " + Text(operatorKey) + " ", phrases.Where(p => p != null));

        /// <summary>
        /// The facet in words from the templates under that prefix (applicability or requirements);
        /// null for a part-of relation without a template.
        /// </summary>
        private string Facet(BC_IDSFacet facet, string prefix)
        {
            // Each template key is the prefix plus a suffix, so the applicability and requirements
            // templates must both exist for every suffix used, e.g. TEMPLATE_IDS_APPLICABILITY_ +
            // ENTITY.
            switch (facet.m_type)
            {
                case BC_IDSFacetType.facetEntity:
                    // The predefined-type phrase is added only when the qualifier is non-empty.
                    return Fill(prefix + "ENTITY", facet.m_name)
                           + (string.IsNullOrEmpty(facet.m_qualifier) ? string.Empty : " " + Fill(prefix + "ENTITY_PREDEFINED_TYPE", facet.m_qualifier));
                case BC_IDSFacetType.facetAttribute:
                    return Fill(prefix + "ATTRIBUTE", facet.m_name) + Values(facet, prefix + "ATTRIBUTE_VALUE", prefix + "ATTRIBUTE_OPERATOR_VALUE");
                case BC_IDSFacetType.facetProperty:
                    // For a property the qualifier holds the property set name, which is always
                    // filled into its template, even when empty.
                    return Fill(prefix + "PROPERTY_SET", facet.m_qualifier) + " " + Fill(prefix + "PROPERTY", facet.m_name)
                           + Values(facet, prefix + "PROPERTY_VALUE", prefix + "PROPERTY_OPERATOR_VALUE");
                case BC_IDSFacetType.facetClassification:
                    // A classification without values uses the plain CLASSIFICATION text. With
                    // values, the leading space that Values adds is trimmed because the value
                    // phrase starts the result.
                    return (facet.m_values.Count == 0 ? Text(prefix + "CLASSIFICATION") : Values(facet, prefix + "CLASSIFICATION_VALUE", prefix + "CLASSIFICATION_OPERATOR_VALUE").Trim())
                           + (string.IsNullOrEmpty(facet.m_name) ? string.Empty : " " + Fill(prefix + "CLASSIFICATION_SYSTEM", facet.m_name));
                case BC_IDSFacetType.facetMaterial:
                    // Material with two or more values uses the "one of" template and passes null
                    // as the single-value key, which Values does not read in that case. With zero
                    // values, MATERIAL is filled with an empty value; with one value, it is filled
                    // with that value.
                    return facet.m_values.Count > 1 ? Values(facet, null, prefix + "MATERIAL_OPERATOR_VALUE").Trim()
                                                    : Fill(prefix + "MATERIAL", facet.m_values.FirstOrDefault() ?? string.Empty).Trim();
                default:
                    // Any other facet type is read as a part-of relation named by its qualifier,
                    // compared case-insensitively, and the facet's name fills the matching
                    // template.
                    switch (facet.m_qualifier.ToUpperInvariant())
                    {
                        case "IFCRELAGGREGATES": return Fill(prefix + "PARTOF_AGGREGATES", facet.m_name);
                        case "IFCRELASSIGNSTOGROUP": return Fill(prefix + "PARTOF_GROUP", facet.m_name);
                        case "IFCRELCONTAINEDINSPATIALSTRUCTURE": return Fill(prefix + "PARTOF_SPATIAL", facet.m_name);
                        case "IFCRELNESTS": return Fill(prefix + "PARTOF_NESTS", facet.m_name);
                        default: return null;
                    }
            }
        }

        /// <summary>Nothing for any value, the value template for one value, "one of" the values for several.</summary>
        private string Values(BC_IDSFacet facet, string valueKey, string operatorValueKey)
        {
            // Example: values ["A", "B"] fill the operator template with {VALUE} = "A, B" and
            // {OPERATOR} = the encoded one-of text plus a space. The result starts with a space so
            // it can follow the facet's name phrase directly.
            if (facet.m_values.Count == 0)
                return string.Empty;
            if (facet.m_values.Count == 1)
                return " " + Fill(valueKey, facet.m_values[0]);
            return " " + Fill(operatorValueKey, string.Join(", ", facet.m_values), Text(Globals.TEMPLATE_IDS_OPERATOR_ONE_OF) + " ");
        }

        /// <summary>
        /// The template is encoded before the placeholders are replaced, so operatorText must
        /// already be encoded (Values passes Text output), while value is encoded here.
        /// </summary>
        private string Fill(string key, string value, string operatorText = "") =>
            Text(key).Replace("{OPERATOR}", operatorText).Replace("{VALUE}", WebUtility.HtmlEncode(value));

        private string Text(string key) => WebUtility.HtmlEncode(m_texts[key]);
    }
}
