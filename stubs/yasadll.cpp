// Stand-in for yasadll, the native term-frequency library that analysis calls (YASAWrapper.getTF).
// Counts every substring of 2 to max_length characters within a line that occurs at least twice.
#include <algorithm>
#include <fstream>
#include <sstream>
#include <string>
#include <unordered_map>
#include <utility>
#include <vector>

static std::string result;

// Byte length of the character that starts at s[i]: one UTF-8 sequence, or one byte.
static size_t charLength(const std::string &s, size_t i, bool utf8)
{
    unsigned char c = s[i];
    size_t n = !utf8 || c < 0xC0 ? 1 : c < 0xE0 ? 2 : c < 0xF0 ? 3 : 4;
    return std::min(n, s.size() - i);
}

// The path comes as Windows writes it, so '\' separates folders too. Returns 1 and sets *out_ptr
// to "term<TAB>count\n" lines, highest count first, valid until the next call; 0 if the file
// cannot be read.
extern "C" int getTF(const char *file, int utf8_enable, int max_length, char **out_ptr)
{
    std::string path(file);
    std::replace(path.begin(), path.end(), '\\', '/');
    std::ifstream in(path, std::ios::binary);
    if (!in)
        return 0;
    std::stringstream text;
    text << in.rdbuf();

    std::unordered_map<std::string, int> counts;
    std::string line;
    while (std::getline(text, line))
    {
        if (!line.empty() && line.back() == '\r')
            line.pop_back();
        std::vector<size_t> starts;
        for (size_t i = 0; i < line.size(); i += charLength(line, i, utf8_enable))
            starts.push_back(i);
        starts.push_back(line.size());
        for (size_t a = 0; a + 1 < starts.size(); a++)
            for (int len = 2; len <= max_length && a + len < starts.size(); len++)
                counts[line.substr(starts[a], starts[a + len] - starts[a])]++;
    }

    std::vector<std::pair<std::string, int>> terms;
    for (const auto &term : counts)
        if (term.second >= 2)
            terms.push_back(term);
    std::sort(terms.begin(), terms.end(), [](const std::pair<std::string, int> &x, const std::pair<std::string, int> &y) {
        return x.second != y.second ? x.second > y.second : x.first < y.first;
    });
    result.clear();
    for (const auto &term : terms)
        result += term.first + "\t" + std::to_string(term.second) + "\n";
    // The caller reads the buffer as UTF-16, so close it at an odd length too.
    result.append(3, '\0');
    *out_ptr = &result[0];
    return 1;
}
